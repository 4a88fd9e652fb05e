using UnityEngine;

public static class DisplayMetricsUtils {

	/// <summary>
	/// Density-independent pixels to pixels at the screen's dpi; at 160 dpi one dp is one pixel.
	/// </summary>
	public static int DpToPixel(float dp){
		return (int)(dp * Screen.dpi / 160f + 0.5f);
	}
}
