/// <summary>
/// Plain data holder for an audio entry's name, loop flag and start time.
/// </summary>
public class CAudioContent
{
    public string _oName;
    public bool _loop;
    public float _fStartTime;
}
