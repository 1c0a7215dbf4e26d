/// <summary>
/// Stage-change overlay: fades in, plays its opening frames, then loops frames 13 to 19 until
/// fadeOut hides and resets it.
/// As BRILALIN_ChgStageAniHnd.
/// </summary>
public class Mk3D_ChgStageAniHnd : BRILALIN_ChgStageAniHnd
{
}
