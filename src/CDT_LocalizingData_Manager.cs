using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text table, one row per text id with a string per language. The static instance loads eagerly
/// through LoadAsset, so AssetManager must already serve "xmlData/DT_LocalizingData" before
/// Instance is first read.
/// </summary>
public sealed class CDT_LocalizingData_Manager
{
    private static readonly CDT_LocalizingData_Manager instance = new CDT_LocalizingData_Manager(true);
    private Dictionary<string, DT_LocalizingData_Info> m_Table = new Dictionary<string, DT_LocalizingData_Info>();

    private CDT_LocalizingData_Manager(bool isDataLoad = true)
    {
        if (isDataLoad)
        {
            LoadAsset();
        }
    }

    public static CDT_LocalizingData_Manager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Looks up by the integer's plain text; null when the id has no row.
    /// </summary>
    public DT_LocalizingData_Info GetInfo(int Id)
    {
        DT_LocalizingData_Info info;
        if (m_Table.TryGetValue(Id.ToString(), out info))
            return info;
        return null;
    }

    private void LoadAsset()
    {
        DataSet ds = new DataSet();
        string xml = (SingletonT<AssetManager>.Instance.GetObject("xmlData/DT_LocalizingData") as TextAsset).text;
        StringReader strReader = new StringReader(xml);
        ds.ReadXml(strReader, XmlReadMode.InferSchema);
        if (ds.Tables.Count == 0) return;
        Load(ds.Tables[0]);
    }

    /// <summary>
    /// Columns are read by position: ID, then KO, JP, EN, SP, CH. A repeated ID throws from Add.
    /// </summary>
    private void Load(DataTable dt)
    {
        m_Table.Clear();
        foreach (DataRow dr in dt.Rows)
        {
            DT_LocalizingData_Info info = new DT_LocalizingData_Info();
            info.ID = Convert.ToInt32(dr[0].ToString());
            info.KO = dr[1].ToString();
            info.JP = dr[2].ToString();
            info.EN = dr[3].ToString();
            info.SP = dr[4].ToString();
            info.CH = dr[5].ToString();
            m_Table.Add(dr[0].ToString(), info);
        }
    }
}
