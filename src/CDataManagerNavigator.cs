using UnityEngine;

/// <summary>
/// Settings shared by the generated table managers' file-path Load(): the folder that holds
/// "Resources/xmlData", and whether those files are encrypted. The tables ship as plain XML.
/// </summary>
public class CDataManagerNavigator
{
    private static readonly CDataManagerNavigator instance = new CDataManagerNavigator();

    public string g_szRootPath;
    public bool g_bIsEncoding;

    private CDataManagerNavigator()
    {
        g_szRootPath = Application.dataPath;
        g_bIsEncoding = false;
    }

    public static CDataManagerNavigator Instance
    {
        get
        {
            return instance;
        }
    }
}
