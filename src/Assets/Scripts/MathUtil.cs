/*
 * Angle helpers for 2D points and circles. GetAngle gives a point's polar angle in radians in [0,
 * 2π), while the chord helpers take a radius and a chord length.
 */
using UnityEngine;




public class MathUtil
{
	/// <summary>
	/// Origin gives π/2. For (-1,-1), atan(1) = π/4, plus π gives 5π/4; fourth-quadrant points add
	/// 2π.
	/// </summary>
	public static float GetAngle( Vector2 point )
	{
		float x = point.x;
		float y = point.y;
        if (x == 0 && y >= 0)
			return Mathf.PI/2;
        else if (x == 0 && y <= 0)
			return Mathf.PI*3/2;
		
		float atan = Mathf.Atan(y/x);
		
		if( x > 0 && y >= 0 )
			return atan;
		else if( x > 0 && y <=0 )
			return Mathf.PI*2+atan;
		else if( x < 0 && y>=0 )
			return atan+Mathf.PI;
		else if( x <  0 && y <=0 )
			return atan+Mathf.PI;
		else
			return 0;
	}
	
	
	public static Vector2 GetVectorFromAngle( float angle )
	{
		angle *= Mathf.Deg2Rad;
		
		return new Vector2( Mathf.Cos(angle), Mathf.Sin(angle) );
	}
	
	/// <summary>
	/// 根据半径，计算角度。
	/// </summary>
	/// <returns>The cosin angle.</returns>
	/// <param name="raidus">Raidus.</param>
	/// <param name="dist">Dist.</param>
	public static float GetCosinAngle( float raidus, float dist )
	{
		// Law of cosines gives the central angle, returned in degrees; for radius 1 and dist 1
		// this is acos(0.5) = 60.
		float value = Mathf.Acos((2*raidus*raidus-dist*dist)/(2*raidus*raidus));
		return value * 180/Mathf.PI;
	}
	
	public static float GetTangentCircleRadius( float raidus, float dist )
	{
		// Distance from the circle's center to the chord's midpoint.
		return Mathf.Sqrt( raidus*raidus-Mathf.Pow(dist/2,2f) );
	}
}
