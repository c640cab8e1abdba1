/// <summary>
/// 解压 (skeleton: issue 11 fills it in)
/// </summary>
public class UnZipClass
{
    public void UnZipDirectory(string zipFile, string directory) { }
}
