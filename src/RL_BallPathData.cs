using UnityEngine;

/// <summary>
/// One point of a ball path (Resources/Xml/ballpathNNN.xml, read by RL_XmlData): the ball's local
/// position in the ball container, its scale (the jump; Vector3.one when the point has no jump) and
/// the hit sound played there (an index into RL_SoundMgr.SE_BALL_HIT, 0 for none).
/// </summary>
public class RL_BallPathData
{
    public Vector3 v3Path;
    public Vector3 v3Scale;
    public int sound;

    public RL_BallPathData(float x, float y, float z, float jump, int sound)
    {
        v3Path = new Vector3(x, y, z);
        v3Scale = (jump == 0) ? Vector3.one : new Vector3(jump, jump, 1f);
        this.sound = sound;
    }
}
