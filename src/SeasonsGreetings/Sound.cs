/*
 * Holds the theme's audio clips as Inspector-assigned fields and publishes the most recently
 * started component through a static instance. The clips have no initializers, so each stays null
 * unless set in the Inspector; SG_GameApp.Update checks instance while its own setup is
 * unfinished.
 */
namespace SeasonsGreetings
{
    using UnityEngine;

    public class Sound : MonoBehaviour
    {
        public const int DEF_93Run = 1;
        /// <summary>
        /// Written only in Start, so it stays null until this component's Start has run, and a
        /// second Sound replaces the first.
        /// </summary>
        private static Sound m_instance = null;
        public AudioClip SD_02Bet;
        public AudioClip SD_04GetF;
        public AudioClip SD_05GetS;
        public AudioClip SD_06SeleUN;
        public AudioClip SD_07Select;
        public AudioClip SD_08Mode;
        public AudioClip SD_08Stop;
        public AudioClip SD_09Start;
        public AudioClip SD_104Out;
        public AudioClip SD_105Jump;
        public AudioClip SD_106In;
        public AudioClip SD_107Hand;
        public AudioClip SD_10Wheel;
        public AudioClip SD_11LineBG;
        public AudioClip SD_12Line1;
        public AudioClip SD_13Line2;
        public AudioClip SD_14Line3;
        public AudioClip SD_15Line4;
        public AudioClip SD_16Line5;
        public AudioClip SD_17Line61;
        public AudioClip SD_17Line62;
        public AudioClip SD_18Line7;
        public AudioClip SD_20JPWord;
        public AudioClip SD_21Line;
        public AudioClip SD_21Line2x;
        public AudioClip SD_22Win;
        public AudioClip SD_23Small;
        public AudioClip SD_23SSmall;
        public AudioClip SD_24Lose;
        public AudioClip SD_29Bonus;
        public AudioClip SD_30Arrow;
        public AudioClip SD_31Select;
        public AudioClip SD_32Open;
        public AudioClip SD_33Close;
        public AudioClip SD_34Timer;
        public AudioClip SD_35Finish;
        public AudioClip SD_36Win;
        public AudioClip SD_38big;
        public AudioClip SD_38big_2;
        public AudioClip SD_39mid;
        public AudioClip SD_40small;
        public AudioClip SD_46JPup;
        public AudioClip SD_47APOff;
        public AudioClip SD_47APOn;
        public AudioClip SD_52Move;
        public AudioClip SD_53CLICK;
        public AudioClip SD_56run;
        public AudioClip SD_67Wheel;
        public AudioClip SD_67Wheel3;
        public AudioClip SD_68Number;
        public AudioClip SD_70Win;
        public AudioClip SD_70WStop;
        public AudioClip SD_71Bonus;
        public AudioClip SD_72Loop;
        public AudioClip SD_72Start;
        public AudioClip SD_73Stop;
        public AudioClip SD_74Move;
        public AudioClip SD_75Stop;
        public AudioClip SD_76Mid;
        public AudioClip SD_77Small;
        public AudioClip SD_78Out;
        public AudioClip SD_79In;
        public AudioClip SD_84ODDS;
        public AudioClip SD_85End_A;
        public AudioClip SD_86End_N;
        public AudioClip SD_91Bonus;
        public AudioClip SD_92Switch;
        /// <summary>
        /// Shares its name with the DEF_93Run constant, but nothing in this class links the two.
        /// </summary>
        public AudioClip SD_93Run;
        public AudioClip SD_94Stop;
        public AudioClip SD_95Close;
        public AudioClip SD_95Open;
        public AudioClip SD_96Magic;
        public AudioClip SD_97QMark;
        public AudioClip SD_b1;
        public AudioClip SD_b2;
        public AudioClip SD_b3;
        public AudioClip SD_b4;
        public AudioClip SD_b5;
        public AudioClip SD_BET;

        /// <summary>
        /// Registered in Start rather than Awake, so another script's Start may run first and find
        /// instance still null, since Unity does not fix the order of Start calls between scripts
        /// by default.
        /// </summary>
        private void Start()
        {
            m_instance = this;
        }

        /// <summary>
        /// Returns the stored component, or null before any Sound has started, so reading a clip
        /// through it needs that check first.
        /// </summary>
        public static Sound instance
        {
            get
            {
                return m_instance;
            }
        }
    }
}
