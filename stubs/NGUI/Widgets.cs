// Stand-in for NGUI (not NGUI): widgets keep their colour, alpha, text and fill; bars, sliders and
// popup lists call their onChange handlers when their value changes. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIBasicSprite : UIWidget {
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public FillDirection fillDirection;
	public float fillAmount = 1f;
	public bool invert;
}

public class UISprite : UIBasicSprite {}

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}

public class UIGrid : MonoBehaviour {}

public class UIToggle : MonoBehaviour {
	public bool startsActive;
	public bool value;
}

public class UIProgressBar : MonoBehaviour {
	/// <summary>The bar whose onChange handlers are running.</summary>
	public static UIProgressBar current;
	/// <summary>Wired by the host, as the scene does.</summary>
	public System.Action onChange;
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			if (onChange != null) onChange();
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar {}

public class UIPopupList : MonoBehaviour {
	public static UIPopupList current;
	public System.Action onChange;
	string mValue;

	public string value {
		get { return mValue; }
		set {
			if (value == mValue) return;
			mValue = value;
			UIPopupList previous = current;
			current = this;
			if (onChange != null) onChange();
			current = previous;
		}
	}
}
