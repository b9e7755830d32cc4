/// <summary>
/// Adds an Anger reaction that calls the inherited long camera shake with a value of 5.
/// </summary>
public class STRE_OutsideStoneHeadSpeaker : OutsideStoneHeadSpeaker
{
    public void Anger()
    {
        LongShakeCamera(5f);
    }
}
