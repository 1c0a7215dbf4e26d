/// <summary>
/// Result-panel prize display: the panel drops from 3x to 1x in 0.2 s while a glow fades in for 0.2
/// s, then fades out over 0.8 s.
/// As BRILALIN_AwardNorHnd.
/// </summary>
public class Mk3D_AwardNorHnd : BRILALIN_AwardNorHnd
{
}
