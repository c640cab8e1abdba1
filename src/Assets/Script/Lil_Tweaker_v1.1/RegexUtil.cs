/// <summary>
/// 正则验证 (skeleton: issue 11 fills it in)
/// </summary>
public class RegexUtil
{
    public static bool IsMobilePhone(string input) { return false; }
}
