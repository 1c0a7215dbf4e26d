/// <summary>
/// The bar under the bet spots: rebet, clear and confirm buttons (their presses go to m_cbReBet,
/// m_cbClear, m_cbConfirm), the total bet, the bet unit one press adds, and the bet result
/// message.
/// As BRILALIN_BetBarBtnMgr.
/// </summary>
public class Mk3D_BetBarBtnMgr : BRILALIN_BetBarBtnMgr
{
}
