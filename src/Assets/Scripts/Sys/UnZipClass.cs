using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 解压
/// </summary>
public class UnZipClass
{
    /// <summary>
    /// 把zip文件解压到文件夹（保留zip里的目录）
    /// </summary>
    /// <param name="zipFile">zip文件</param>
    /// <param name="directory">解压到的文件夹</param>
    public void UnZipDirectory(string zipFile, string directory)
    {
        new FastZip().ExtractZip(zipFile, directory, null);
    }
}
