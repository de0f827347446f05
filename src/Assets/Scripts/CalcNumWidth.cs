/*
 * Estimates the pixel width of a non-negative integer drawn from per-digit glyph widths, scaled
 * from a reference font size.
 */
using UnityEngine;

public class CalcNumWidth : MonoBehaviour
{
	public int charNormalSize;
	public int[] charWidth;
	
	public virtual int  GetNumWidth (int num, int size)
	{
		// Zero needs its own case because the digit loop adds nothing for 0. The float result is
		// truncated to int.
		return (int)((num == 0) ? FixAfterSizeScale (charWidth [0], size) : FixAfterSizeScale (CalcIntWidth (num), size));
	}

	int  CalcIntWidth (int num)
	{
		int width = 0;
		// Peels off one digit per pass, lowest first. For example, 12 adds charWidth[2], then
		// charWidth[1].
		for (int rest = num; rest != 0; rest /= 10) {
			width += charWidth [rest % 10];
		}
		return width;
	}

	float  FixAfterSizeScale (int width, int size)
	{
		float charDefaultSize = charNormalSize;
		
		// With charWidth[1]=10, charWidth[2]=12 and charNormalSize 16, the number 12 at size 32
		// gives 22*32/16 = 44.
		return width * size / charDefaultSize;
	}

	public virtual void  Main ()
	{
	}
}
