/// <summary>
/// Prize-word display: the panel drops from 3x to 1x in 0.2 s, with a glow that fades in over 0.2 s
/// and out over the next 0.8 s.
/// As BRILALIN_AwardSplHnd.
/// </summary>
public class Mk3D_AwardSplHnd : BRILALIN_AwardSplHnd
{
}
