/*
 * Holds two shared static fight-in positions, one for the monkey and one for the enemy.
 */
using UnityEngine;

namespace BRILALIN
{
	public class FightGameDefine : MonoBehaviour {
		
		public static float MonkeyFightInPos 	= 366f;
		public static float EnemyFightInPos 	= -176f;
	}
}
