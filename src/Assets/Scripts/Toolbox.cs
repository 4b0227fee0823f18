/*
 * Static helpers: two ways to shuffle, a find-or-create lookup for child objects and linear
 * interpolation that is not clamped. GameManager runs both shuffles in turn to order its
 * minigames. MultiplePooled uses the lookup to hang pool holders under itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;
using System.Security.Cryptography;

namespace Assets.Scripts
{
    static class Toolbox
    {
        /// <summary>
        /// One generator shared by every call to RandomizeStrings; RandomizeList uses its own
        /// cryptographic provider instead.
        /// </summary>
        static System.Random _random = new System.Random();

        /// <summary>
        /// Returns a new shuffled array and leaves arr untouched; an empty input gives an empty
        /// result. Each string is tagged with a random key and the tags are sorted, so strings
        /// whose keys happen to be equal keep their input order.
        /// </summary>
        public static string[] RandomizeStrings(string[] arr)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            // Add all strings from array
            // Add new random int each time
            foreach (string s in arr)
            {
                list.Add(new KeyValuePair<int, string>(_random.Next(), s));
            }
            // Sort the list by the random number
            var sorted = from item in list
            orderby item.Key
                         select item;
            // Allocate new string array
            string[] result = new string[arr.Length];
            // Copy values to array
            int index = 0;
            foreach (KeyValuePair<int, string> pair in sorted)
            {
                result[index] = pair.Value;
                index++;
            }
            // Return copied array
            return result;
        }
        
        /// <summary>
        /// Shuffles in place, Fisher–Yates style: each pass picks k in [0, n), shrinks n and swaps
        /// list[k] into slot n. Lists of zero or one item are left unchanged.
        /// </summary>
        public static void RandomizeList<T>(this IList<T> list)
        {
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            int n = list.Count;
            while (n > 1)
            {
                byte[] box = new byte[4];
                // Redraws values at or above the largest multiple of n, so the modulo below is
                // unbiased; for n = 2 only 4294967294 and 4294967295 are redrawn.
                do provider.GetBytes(box);
                while (!(BitConverter.ToUInt32(box, 0) < n * (UInt32.MaxValue / n)));
                int k = (int)(BitConverter.ToUInt32(box, 0) % n);
                n--;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

		/// <summary>
		/// Returns the named child of T, or creates an empty GameObject of that name parented to T.
		/// </summary>
		public static GameObject FindGameObject (Transform T, string name) {
			Transform t = T.FindChild(name);
			GameObject result;
			
			if(t != null){
				result = t.gameObject;
			}else{
				result = new GameObject(name);
				result.transform.parent = T.transform;
			}
			
			return result;
		}


		/// <summary>
		/// amt is not clamped: Lerp(0, 10, 1.5) gives 15.
		/// </summary>
		static public double Lerp(double start, double end, double amt)
		{
		    return (start + (end - start) * amt);
		}
		
		/// <summary>
		/// The result is truncated toward zero: Lerp(0, 3, 0.5f) gives 1.
		/// </summary>
		static public int Lerp(int start, int end, float amt)
		{
		    return (int)(start + (end - start) * amt);
		}
    }
}
