/*
 * Declares the inputs for computing a UI element's position and size (dots per inch, X, Y, width
 * and height) and the units they can use.
 */
namespace TORLENEX {
using UnityEngine;

//-------------------------------------------------------------------
// UIの位置、大きさを計算するためのパラメータ
public struct CalcDim {
	// 1インチあたりのドット数
	public float DPI;
	// X位置
	public float X;
	// Y位置
	public float Y;
	// 横幅
	public float Width;
	// 縦幅
	public float Height;
}
//-------------------------------------------------------------------
// UIの位置、大きさを計算するための単位
public enum Unit {
	Unknown,
	Inch,
	Percent,
	Pixel,
	Count,
}
}
