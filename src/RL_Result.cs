/*
 * Shows the roulette outcome on the betting table. A flag piece moves onto the winning number's
 * cell, then yellow highlight blocks light up on that number and on every outside-bet area it
 * satisfies. The same blocks give press feedback, with getRelativeBtnID mapping a bet-button id to
 * the numbers it covers. showResult reads the chip stack on the winning button so the flag sits on
 * top of the chips, and it hooks a callback so the flag can be shifted later. init hides every
 * highlight and returns the flag to its start position.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RL_Result : MonoBehaviour {

    /// <summary>
    /// Order matters: each value is an index into m_aryBlockCondition, and
    /// onPressedBetBtnShowTipsBg maps button ids 145 to 156 onto the same indices, so 145 selects
    /// Row_2to1_3 and 156 selects Block_Black.
    /// </summary>
    public enum ConditionType {
        Row_2to1_3,
        Row_2to1_2,
        Row_2to1_1,

        Block_1st12,
        Block_2nd12,
        Block_3rd12,

        Block_1to18,
        Block_19to36,

        Block_ODD,
        Block_EVEN,

        Block_RED,
        Block_Black,
    }

    private const int NUM_NUMBER_COUNT = 37;		// 1-36號區塊 + 0 = 37
    private const int NUM_CONDITION_COUNT = 12;		// 1-12 , 3個column , odd , even , red , black
    /// <summary>
    /// Red numbers; checkCondition treats any other number from 1 to 36 as black.
    /// </summary>
    public readonly List<int> DEF_ARY_RED_NUM = new List<int>() { 
        1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

	public Transform m_flag;
    /// <summary>
    /// Indexed by table number, 0 to 36.
    /// </summary>
    public GameObject[] m_aryBlockNum = new GameObject[NUM_NUMBER_COUNT];
    public GameObject[] m_aryBlockCondition = new GameObject[NUM_CONDITION_COUNT];

    /// <summary>
    /// no param , no return
    /// </summary>
    public delegate void cbFunc();

    private RL_UIMgr UIMgr;
	private UISprite m_sptFlag;

    void Awake() {
        for (int i = 0; i < NUM_NUMBER_COUNT; i++)
        {
            if (m_aryBlockNum[i] == null)
            {
                Debug.LogError("黃色區塊 Block_0-36/YellowBlock_" + i.ToString() + "是空的");
            }
        }
        for (int i = 0; i < NUM_CONDITION_COUNT; i++)
        {
            if (m_aryBlockCondition[i] == null)
            {
                Debug.LogError("黃色區塊 Block_Condition/YellowBlock_" + i.ToString() + "是空的");
            }
        }
        if (m_flag == null)
        {
            Debug.LogError("棋子是空的");
        }
		// The sprite under the flag; showResult raises its depth so the flag draws above the
		// chips.
		m_sptFlag = m_flag.GetComponentInChildren<UISprite>();
        init();
    }

    public void init()
    {
        for (int i = 0; i < NUM_NUMBER_COUNT; i++)
        {
            m_aryBlockNum[i].SetActive(false);
        }
        for (int i = 0; i < NUM_CONDITION_COUNT; i++)
        {
            m_aryBlockCondition[i].SetActive(false);
        }
        m_flag.localPosition = new Vector3(-650, 400, 0);
    }

    void Start () {
        // The UI manager is cached here, so showResult must not run before Start.
        this.UIMgr = RL_UIMgr.Instance;
    }

    /// <summary>
    /// 播放棋子動畫以及相對應的黃色區塊
    /// 動畫播放完畢後會播放其他動畫
    /// </summary>
    /// <param name="num">結果數字</param>
    /// <param name="callback">流程內跑的callback</param>
    public void showResult(int num, cbFunc callback)
    {
        // The target is the number cell's position lifted by the height of the chip stack on the
        // straight-bet button with the same id; for example, 3 chips lift it by 3 *
        // DEF_CHIP_HEIGHT.
        Vector3 position = m_aryBlockNum[num].transform.localPosition;
        RL_BetBtnHnd target = UIMgr.BetBtnMgr.m_aryBetBtn[num];
        position.y = position.y + target.betChipNum * RL_BetBtnHnd.DEF_CHIP_HEIGHT;
		m_sptFlag.depth = target.betChipNum + target.BaseDepth;

		// Lets the bet button move the flag through _chgFlagWithChip, which lowers it by the
		// amount passed in.
		target.m_cbChipH = new RL_BetBtnHnd.cbFunc(_chgFlagWithChip);

        Tween tween = m_flag.DOLocalMove(new Vector3(position.x, position.y, position.z), 1f);
        tween.SetEase(Ease.Linear);
        // The highlights and the callback wait until the flag has arrived, 1 s after the move
        // starts.
        tween.OnComplete(delegate {
			showResultUI(num, callback);
        });
    }

	private void showResultUI(int num, cbFunc callback) {
		showYellowBlock(num);
		if (callback != null)
			callback();
	}

	private void showYellowBlock(int num) {
        m_aryBlockNum[num].SetActive(true);
        // Zero lights only its own cell, because it belongs to no column, dozen, half, parity or
        // colour.
        if (num != 0)
        {
			List<int> ary = checkCondition(num);
			for (int i = 0; i < ary.Count; i++) {
				m_aryBlockCondition[ary[i]].SetActive(true);
			}
        }
    }

	/// <summary>
	/// Returns five condition indices: column, dozen, half, parity and colour. For 14, 14 % 3 == 2
	/// gives Row_2to1_2, 14 &lt;= 24 gives Block_2nd12, and then come Block_1to18, Block_EVEN and
	/// Block_RED. Only called with 1 to 36.
	/// </summary>
	private List<int> checkCondition(int num) {
        List<int> aryCondition = new List<int>();
        // Remainder 1 (1, 4, ... 34) maps to Row_2to1_3, remainder 2 to Row_2to1_2, and a multiple
        // of three to Row_2to1_1, matching the number sets of button ids 145, 146 and 147.
        if (num % 3 == 0) {
            aryCondition.Add((int)ConditionType.Row_2to1_1);
        }
        else if (num % 3 == 2) {
            aryCondition.Add((int)ConditionType.Row_2to1_2);
        }
        else {
            aryCondition.Add((int)ConditionType.Row_2to1_3);
        }

        // NUM_CONDITION_COUNT is 12, so this test selects the first dozen.
        if (num >= 1 && num <= NUM_CONDITION_COUNT) {
            aryCondition.Add((int)ConditionType.Block_1st12);
        }
        else if (num <= 24) {
            aryCondition.Add((int)ConditionType.Block_2nd12);
        }
        else {
            aryCondition.Add((int)ConditionType.Block_3rd12);
        }

        if (num >= 1 && num <= 18) {
            aryCondition.Add((int)ConditionType.Block_1to18);
        }
        else {
            aryCondition.Add((int)ConditionType.Block_19to36);
        }

        if (num % 2 == 0) {
            aryCondition.Add((int)ConditionType.Block_EVEN);
        } else {
            aryCondition.Add((int)ConditionType.Block_ODD);
        }

        if (DEF_ARY_RED_NUM.Contains(num)) {
            aryCondition.Add((int)ConditionType.Block_RED);
        } else {
            aryCondition.Add((int)ConditionType.Block_Black);
        }
        return aryCondition;
    }

	private void _chgFlagWithChip(int y) {
		Vector3 pos = m_flag.localPosition;
		pos.y -= y;
		m_flag.localPosition = pos;
    }

    public void clear() {
        init();
    }

    //按鈕會壓亮的黃色底色區塊
    public void onPressedBetBtnShowTipsBg(int btnID)
    {
        // Lights the cell of every number the button covers. Ids above 144 are outside bets, which
        // also light their condition block at index btnID - 145.
        int[] aryRelativeBtnID = getRelativeBtnID(btnID);
        for (int i = 0, max = aryRelativeBtnID.Length; i < max; i++) {
            m_aryBlockNum[aryRelativeBtnID[i]].SetActive(true);
        }
        if (btnID > 144) {
            m_aryBlockCondition[btnID - 145].SetActive(true);
        }
    }

    /// <summary>
    /// Turns off every highlight, including those left on by showResult.
    /// </summary>
    public void onUnPressedBetBtn() {
        for (int i = 0, max = m_aryBlockNum.Length; i < max; i++)
        {
            m_aryBlockNum[i].SetActive(false);
        }
        for (int i = 0, max = m_aryBlockCondition.Length; i < max; i++) {
            m_aryBlockCondition[i].SetActive(false);
        }
    }

    //按鈕壓下去時要顯示那些相關按鈕的黃色背景
    public int[] getRelativeBtnID(int btnID)
    {
        // Button ids fall in consecutive ranges by bet type: 0–36 straight, 37–72 horizontal
        // splits, 73–96 vertical splits, 97–108 streets, 109–110 trios, 111–132 corners, 133 the
        // 0-1-2-3 four, 134–144 six-lines and 145–156 outside bets. An unknown id is logged and
        // returns null. name only labels the branch.
        int[] ary = null;
        string name = string.Empty;

        if (btnID <= 36)
        {
            name = "純數字(straight)";
            ary = new int[1] { btnID };
        }
        else if (btnID <= 72)
        {
            name = "左右相鄰(split)";
            if (btnID == 37)
            {
                ary = new int[2] { 0, 1 };
            }
            else
            if (btnID == 38)
            {
                ary = new int[2] { 0, 2 };
            }
            else
            if (btnID == 39)
            {
                ary = new int[2] { 0, 3 };
            }
            else
            {
                // Ids 40 to 72 join n and n + 3; for example 40 gives {1, 4} and 72 gives {33,
                // 36}.
                ary = new int[2] { btnID - 39, btnID - 36 };
            }
        }
        else if (btnID <= 96)
        {
            name = "上下相鄰(split)";
            int num = 0;
            // Pairs n and n + 1 inside each group of three, two pairs per group: 73 gives {1, 2},
            // 74 gives {2, 3}, 75 gives {4, 5} and 96 gives {35, 36}.
            int remain = (((btnID - 73) + 1) % 2);
            if (remain == 0)
                num = (((btnID - 73) + 1) / 2) * 3 - 1;
            else
                num = (((btnID - 73) + 1) / 2) * 3 + 1;
            ary = new int[2] { num, num + 1 };
        }
        else if (btnID <= 108)
        {
            name = "一直線(street)";
            // Three numbers per street: 97 gives 1–3 and 108 gives 34–36.
            int start = ((btnID - 97) + 1) * 3 - 2;
            ary = new int[3] { start, start + 1, start + 2 };
        }
        else if (btnID <= 110)
        {
            name = "三格中間(trio)";
            if (btnID == 109)
                ary = new int[3] { 0, 1, 2 };
            else if (btnID == 110)
                ary = new int[3] { 0, 2, 3 };
        }
        else if (btnID <= 132)
        {
            name = "四格中間(corner)";
            int num = 0;
            // Uses the same pairing as the vertical splits, widened to the square n, n + 1, n + 3,
            // n + 4: 111 gives {1, 2, 4, 5}, 112 gives {2, 3, 5, 6} and 132 gives {32, 33, 35,
            // 36}.
            int remain = (((btnID - 111) + 1) % 2);
            if (remain == 0)
                num = (((btnID - 111) + 1) / 2) * 3 - 1;
            else
                num = (((btnID - 111) + 1) / 2) * 3 + 1;

            ary = new int[4] { num, num + 1, num + 3, num + 4 };
        }
        else if (btnID == 133)
        {
            name = "四格 0/1/2/3";
            ary = new int[4] { 0, 1, 2, 3 };
        }
        else if (btnID <= 144)
        {
            name = "一直線x2 = 6格(line)";
            // Two neighbouring streets: 134 gives 1–6 and 144 gives 31–36.
            int start = ((btnID - 134) + 1) * 3 - 2;
            ary = new int[6] { start, start + 1, start + 2, start + 3, start + 4, start + 5 };
        }
        else
        {
            name = "橫排(row)";
            if (btnID == 145)
            {
                ary = new int[12] { 1, 4, 7, 10, 13, 16, 19, 22, 25, 28, 31, 34 };
            }
            else if (btnID == 146)
            {
                ary = new int[12] { 2, 5, 8, 11, 14, 17, 20, 23, 26, 29, 32, 35 };
            }
            else if (btnID == 147)
            {
                ary = new int[12] { 3, 6, 9, 12, 15, 18, 21, 24, 27, 30, 33, 36 };
            }
            else if (btnID <= 152)
            {
                name = "大區塊(dozen)";
                int len = 0;
                int start = 0;
                int end = 0;
                switch (btnID)
                {
                    case 148:
                        len = 12;
                        start = 1;
                        end = 12;
                        break;
                    case 149:
                        len = 12;
                        start = 13;
                        end = 24;
                        break;
                    case 150:
                        len = 12;
                        start = 25;
                        end = 36;
                        break;
                    case 151:
                        len = 18;
                        start = 1;
                        end = 18;
                        break;
                    case 152:
                        len = 18;
                        start = 19;
                        end = 36;
                        break;
                }
                // Fills start to end inclusive; in each of the five cases len equals end - start +
                // 1.
                ary = new int[len];
                for (int i = start; i <= end; i++) {
                    ary[i - start] = i;
                }
            }
            else if (btnID == 153)
            {
                name = "奇數(ODD)";
                ary = new int[18];
                List<int> list = new List<int>();
                for (int i = 1; i <= 36; i++) {
                    if (i % 2 == 1)
                    {
                        list.Add(i);
                    }
                }
                ary = list.ToArray();
            }
            else if (btnID == 154)
            {
                name = "偶數(EVEN)";
                ary = new int[18];
                List<int> list = new List<int>();
                for (int i = 1; i <= 36; i++)
                {
                    if (i % 2 == 0)
                    {
                        list.Add(i);
                    }
                }
                ary = list.ToArray();
            }
            else if (btnID == 155)
            {
                name = "紅色(RED)";
                ary = new int[18] { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
            }
            else if (btnID == 156)
            {
                name = "黑色(BLACK)";
                ary = new int[18] { 2, 4, 6, 8, 10, 11, 13, 15, 17, 20, 22, 24, 26, 28, 29, 31, 33, 35 };
            }
            else
            {
                Debug.LogError("btnID error! 無此btnID = " + btnID);
            }
        }
        return ary;
    }
}
