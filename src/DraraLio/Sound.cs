/*
 * Holds a fixed set of AudioClip slots that are assigned in the inspector and makes the component
 * reachable through a static accessor. The class itself never plays a clip; it only stores the
 * references for other code to read. The static reference is written in Start. It stays null until
 * some Sound component has run Start, and if several exist, the last one to start replaces the
 * others.
 */
using UnityEngine;

namespace DraraLio
{
	public class Sound : MonoBehaviour
	{
		public AudioClip SD_01Coin_01;
		public AudioClip SD_02Bet_01;
		public AudioClip SD_02JPup1_01;
		public AudioClip SD_02JPup2_01;
		public AudioClip SD_02JPup3_01;
		public AudioClip SD_04GetEnd_01;
		public AudioClip SD_04GetF_01;
		public AudioClip SD_04GetS_01;
		public AudioClip SD_05Select_01;
		public AudioClip SD_06SeleUN_01;
		public AudioClip SD_07Mode_01;
		public AudioClip SD_08Stop_01;
		public AudioClip SD_08Wheel_01;
		public AudioClip SD_09Line_01;
		public AudioClip SD_09Line_1_01;
		public AudioClip SD_09Line_2_01;
		public AudioClip SD_09Line_3_01;
		public AudioClip SD_09Line_4_01;
		public AudioClip SD_09Line_5_01;
		public AudioClip SD_09Line_6_01;
		public AudioClip SD_09Line_7_01;
		public AudioClip SD_09Line_END_01;
		public AudioClip SD_10WINs_01;
		public AudioClip SD_11WINm_01;
		public AudioClip SD_12WINb_01;
		public AudioClip SD_13WINx_01;
		public AudioClip SD_14WINj_01;
		public AudioClip SD_15FEATURE_01;
		public AudioClip SD_16Free_01;
		public AudioClip SD_17Bonus_01;
		public AudioClip SD_18_AutoOFF_01;
		public AudioClip SD_18_AutoON_01;
		public AudioClip SD_21FREE_01;
		public AudioClip SD_26WUP_01;
		public AudioClip SD_27Move_01;
		public AudioClip SD_28OPEN_01;
		public AudioClip SD_29Lose_01;
		public AudioClip SD_30Win_01;
		public AudioClip SD_31PASS_01;
		public AudioClip SD_34Bonus_01;
		public AudioClip SD_35Move_01;
		public AudioClip SD_36Selec_01;
		public AudioClip SD_37EFX_01;
		public AudioClip SD_38balloon_01;
		public AudioClip SD_40Win_01;
		public AudioClip SD_45Bonus_01;
		public AudioClip SD_46Start_01;
		public AudioClip SD_48UP_01;
		public AudioClip SD_49DOWN_01;
		public AudioClip SD_51finish_01;
		public AudioClip SD_57Bonus_01;
		public AudioClip SD_59Sword1_01;
		public AudioClip SD_59Sword2_01;
		public AudioClip SD_59Sword3_01;
		public AudioClip SD_Bell_Sample2_01;
		public AudioClip SD_x001_07Wheel3_01;
		public AudioClip SD_x001_08Stop8_1_01;
		public AudioClip SD_x001_09Line_S2_01;
		
		/// <summary>
		/// Stays null until a Start call has run. Each later Start from another Sound component
		/// overwrites it.
		/// </summary>
		static Sound m_instance = null;
		public static Sound instance{
			get{
				return m_instance;
			}
		}
		
		/// <summary>
		/// Unity runs Start after every Awake in the scene, so code that reads instance from its
		/// own Awake will still see null here.
		/// </summary>
		void Start(){
			m_instance = this;
		}
	}
}
