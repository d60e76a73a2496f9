/*
 * Loads a vehicle data table from XML into a dictionary keyed by each row's first-column text,
 * plus a list in row order, and exposes both through a singleton. A static readonly field builds
 * the singleton eagerly, and its constructor calls LoadAsset to read the XML through AssetManager.
 * The other Load overloads reload from a file path (optionally decrypted), a stream, a TextReader
 * or an XmlReader. Each parses into a DataSet and passes the first table to Load(DataTable), which
 * clears and refills both collections.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public sealed class CDT_VehicleData_Manager
{
    private static readonly CDT_VehicleData_Manager instance = new CDT_VehicleData_Manager(true);
    private Dictionary<string, DT_VehicleData_Info> m_Table = new Dictionary<string, DT_VehicleData_Info>();
    private List<DT_VehicleData_Info> m_List = new List<DT_VehicleData_Info>();
    /// <summary>
    /// Set only by Load(); stays empty after loads through the other overloads.
    /// </summary>
    private string m_xmlPath = string.Empty;

    private CDT_VehicleData_Manager(bool isDataLoad = true)
    {
        if (isDataLoad)
        {
            LoadAsset();
        }
    }

    public static CDT_VehicleData_Manager Instance
    {
        get
        {
            return instance;
        }
    }

    public int GetInfoSize()
    {
        return m_Table.Count;
    }

    public string GetXMLPath()
    {
        return m_xmlPath;
    }

    public DT_VehicleData_Info GetInfo(int Id)
    {
        // Looks up the decimal text of Id, so a row whose first cell is written '007' is stored
        // under '007' and GetInfo(7) misses it, even though its ID parses to 7.
        if (m_Table.ContainsKey(Id.ToString()))
            return m_Table[Id.ToString()];
        return null;
    }

    public List<DT_VehicleData_Info> GetInfoList()
    {
        return m_List;
    }

    public DT_VehicleData_Info GetInfo(string Id)
    {
        if (m_Table.ContainsKey(Id))
            return m_Table[Id];
        return null;
    }

    public DT_VehicleData_Info GetInfoByIndex(int Index)
    {
        // ElementAt walks the dictionary's enumeration, so the cost grows with Index; a negative
        // Index passes the Count check and ElementAt throws ArgumentOutOfRangeException.
        if (m_Table.Count > Index)
            return m_Table.ElementAt(Index).Value;
        return null;
    }

    public void LoadAsset()
    {
        DataSet ds = new DataSet();
        // If the asset is missing or is not a TextAsset, the cast gives null and reading .text
        // throws.
        string xml = (SingletonT<AssetManager>.Instance.GetObject("xmlData/DT_VehicleData") as TextAsset).text;
        StringReader strReader = new StringReader(xml);
        ds.ReadXml(strReader);
        if (ds.Tables.Count == 0) return;
        Load(ds.Tables[0]);
    }

    public void Load()
    {
        DataSet ds = new DataSet();
        // Constraints are left off while reading and checked once, after the whole document is in
        // the DataSet.
        ds.EnforceConstraints = false;
        m_xmlPath = CDataManagerNavigator.Instance.g_szRootPath + "/Resources/xmlData/DT_VehicleData.xml";
        if (CDataManagerNavigator.Instance.g_bIsEncoding)
        {
            FileStream fs = new FileStream(m_xmlPath, FileMode.Open, FileAccess.Read);
            byte[] bytes_key = new byte[32];
            byte[] bytes_iv = new byte[16];
            // The key is the UTF-8 file name without extension, cut to 32 bytes and zero-padded,
            // and the IV is its first 16 bytes; for 'DT_VehicleData' (14 bytes) that gives the 14
            // name bytes plus 18 zeros as key and the 14 name bytes plus 2 zeros as IV.
            byte[] bytes_name = System.Text.Encoding.UTF8.GetBytes(Path.GetFileNameWithoutExtension(m_xmlPath).ToCharArray());

            Array.Clear(bytes_key, 0, 32);
            Array.Copy(bytes_name, bytes_key, bytes_name.Length > 32 ? 32 : bytes_name.Length);
            Array.Copy(bytes_key, bytes_iv, 16);

            using RijndaelManaged rm = new RijndaelManaged();
            using ICryptoTransform ct = rm.CreateDecryptor(bytes_key, bytes_iv);

            using CryptoStream cs = new CryptoStream(fs, ct, CryptoStreamMode.Read);
            // Reading pulls bytes through the decryptor; RijndaelManaged defaults to a 128-bit
            // block, CBC and PKCS7 padding, and the 32-byte key makes it AES-256.
            ds.ReadXml(cs);
            // Closing the crypto stream closes the file under it; when ReadXml throws, the usings
            // free them all.
            cs.Close();
            fs = null;
        }
        else
            ds.ReadXml(m_xmlPath);
        ds.EnforceConstraints = true;
        if (ds.Tables.Count == 0) return;
        Load(ds.Tables[0]);
    }

    public void Load(Stream s)
    {
        DataSet ds = new DataSet();
        ds.EnforceConstraints = false;
        ds.ReadXml(s);
        ds.EnforceConstraints = true;
        // Unlike Load() and LoadAsset, these overloads index Tables[0] without a count check, so
        // input with no table throws.
        Load(ds.Tables[0]);
    }

    public void Load(TextReader tr)
    {
        DataSet ds = new DataSet();
        ds.EnforceConstraints = false;
        ds.ReadXml(tr);
        ds.EnforceConstraints = true;

        Load(ds.Tables[0]);
    }

    public void Load(XmlReader rd)
    {
        DataSet ds = new DataSet();
        ds.EnforceConstraints = false;
        ds.ReadXml(rd);
        ds.EnforceConstraints = true;

        Load(ds.Tables[0]);
    }

    public void Load(DataTable dt)
    {
        m_Table.Clear();
        m_List.Clear();
        foreach (DataRow dr in dt.Rows)
        {
            DT_VehicleData_Info info = new DT_VehicleData_Info();
            // Columns are read by position 0 to 16, so the XML column order must match; a cell
            // that is not an integer makes Convert.ToInt32 throw FormatException.
            info.ID = Convert.ToInt32(dr[0].ToString());
            info.Bus = Convert.ToInt32(dr[1].ToString());
            info.Car = Convert.ToInt32(dr[2].ToString());
            info.Taxi = Convert.ToInt32(dr[3].ToString());
            info.Truck = Convert.ToInt32(dr[4].ToString());
            info.PickupTruck = Convert.ToInt32(dr[5].ToString());
            info.SUV = Convert.ToInt32(dr[6].ToString());
            info.Muscle = Convert.ToInt32(dr[7].ToString());
            info.Camping = Convert.ToInt32(dr[8].ToString());
            info.EmptyContainer = Convert.ToInt32(dr[9].ToString());
            info.FillContainer = Convert.ToInt32(dr[10].ToString());
            info.Ambulance = Convert.ToInt32(dr[11].ToString());
            info.FireTruck = Convert.ToInt32(dr[12].ToString());
            info.Police = Convert.ToInt32(dr[13].ToString());
            info.EmergencyAmbulance = Convert.ToInt32(dr[14].ToString());
            info.EmergencyFireTruck = Convert.ToInt32(dr[15].ToString());
            info.EmergencyPolice = Convert.ToInt32(dr[16].ToString());
            // A repeated first-column value makes Add throw ArgumentException, leaving only the
            // rows before it, since both collections were cleared first.
            m_Table.Add(dr[0].ToString(), info);
            m_List.Add(info);
        }
    }
}
