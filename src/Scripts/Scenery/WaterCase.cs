/// <summary>
/// A SpecialCase whose CaseType always reports WATER and adds nothing else.
/// </summary>
public class WaterCase : SpecialCase
{
    public override CaseType CaseType
    {
        get { return CaseType.WATER; }
    }
}
