using System.Text.RegularExpressions;

/// <summary>
/// 正则验证
/// </summary>
public class RegexUtil
{
    /// <summary>
    /// 是否手机号码：1开头，第二位3-9，共11位数字
    /// </summary>
    public static bool IsMobilePhone(string input)
    {
        // Exactly 11 digits, e.g. 13812345678. Null input throws ArgumentNullException.
        return Regex.IsMatch(input, @"^1[3-9]\d{9}$");
    }
}
