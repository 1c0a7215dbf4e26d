/*
 * Moves a displayed value one step toward a target using a rule table of {threshold, step} rows.
 * The first row whose threshold covers the remaining gap picks the step, which is scaled by
 * passTime and rounded. The result is clamped so it never passes the target. A gap larger than
 * every threshold, a null table or a bad index returns the target directly. The tables and the
 * single Instance are shared.
 */
using UnityEngine;

/// <summary>
/// 捲軸規則控制，目前只有用在累積金額換算.
/// </summary>
public class iG_JpRollingMgr
{
	/// <summary>
	/// Thresholds rise row by row, so the scan picks the smallest band that covers the gap, and
	/// smaller gaps get smaller steps.
	/// </summary>
	public readonly float[,] ROLLING_TYPE_C =	{ {  2,  0.030f }, {   5, 0.060f}, {  10, 0.100f},
												  { 20,  0.130f }, {  30, 0.160f}, {  40, 0.200f},
												  { 50,  0.230f }, { 150, 0.500f}, { 250, 1.000f},
												  {1000, 11.000f} };

	public readonly float[,] ROLLING_TYPE_B =	{ {  2,  0.015f }, {   5, 0.030f}, {  10, 0.050f},
												  { 20,  0.065f }, {  30, 0.080f}, {  40, 0.100f},
												  { 50,  0.115f }, { 150, 0.250f}, { 250, 0.600f},
												  {1000, 11.000f} };

	public readonly float[,] ROLLING_TYPE_A =	{ {  2,  0.0075f}, {   5, 0.015f }, {  10, 0.025f },
												  { 20,  0.0325f}, {  30, 0.040f }, {  40, 0.050f },
												  { 50,  0.05575f},{ 150, 0.125f }, { 250, 0.300f},
												  {1000, 11.000f } };


	public readonly float[,] ROLLING_TYPE_S4R = { {  2, 0.0075f}, {   5, 0.015f}, {  10, 0.025f},
												  { 20, 0.0325f}, {  30, 0.040f}, {  40, 0.050f},
												  { 50, 0.05575f},{ 150, 0.125f}, { 250, 0.300f},
												  {1000,  1.200f} };

	//-----
	private static iG_JpRollingMgr _instance = new iG_JpRollingMgr();
	public static iG_JpRollingMgr Instance
	{
		get { return _instance; }
    }
    //-----

	//-----
	private float _translate_move_by_frameRate( float move, int passTime )
	{
		// Example: step 0.06 with passTime 20 gives 0.06*20*0.025 = 0.03; rounding to 4 decimals
		// turns very small results such as 0.0000375 into 0.
		var step = move * passTime *0.025f;
		step = (float)System.Math.Round( step, 4 );	// 太小就不信了，從0.00025 開始分割吧...

		return step;
	}

	/// <summary>
	/// Value Rolling Value
	/// </summary>
	/// <returns>The rolling value.</returns>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="rule">规则.</param>
	/// <param name="passTime">时长</param>
	public float GetRollingValue( float from, float to, float[,] rule, int passTime )
	{
		if ( rule == null )
			return to;
		
		if ( rule.Rank == 0 )
			return to;

		if ( from == to )
			return to;

		var dif = to-from;
		var fabs_dif = System.Math.Abs( dif );
		// True means rising toward to.
		var rising =( dif>=0 );

		// Exception for index out of bounds.
		try {
			float thr, move, value;
			if ( rising )
			{
				// For a two-column table, Length/Rank is the row count: 20 elements / 2 = 10 rows.
				for ( int ii=0, mm=rule.Length/rule.Rank; ii<mm; ++ii )
				{
					thr = rule[ii,0];
					move= _translate_move_by_frameRate( rule[ii,1], passTime );
					// Example with ROLLING_TYPE_C, from 100 and to 103: the gap 3 fails row {2}
					// and matches {5, 0.06}, so passTime 20 returns 100.03.
					if ( fabs_dif<= thr )
					{
						value = from+move;
						if ( value > to )
							value = to;
	
						return value;
					}
				}
			} else {
				for ( int ii=0, mm=rule.Length/rule.Rank; ii<mm; ++ii )
				{
					thr = rule[ii,0];
					move= _translate_move_by_frameRate( rule[ii,1], passTime );
					if ( fabs_dif<= thr )
					{
						value = from-move;
						if ( value < to )
							value = to;
	
						return value;
					}
				}
			}
		} catch ( System.Exception ) { return to; }
		
		// Reached when the gap exceeds the last threshold (over 1000 here), so the value jumps
		// straight to the target.
		return to;
	}
}
