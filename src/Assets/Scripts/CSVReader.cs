/*
 * Loads a CSV file into an array of objects of a given type by reflection. The header row names
 * public fields, and each later row becomes one instance whose fields SetValue fills.
 * AddNewDataLine splits a row on commas and rejoins quoted cells, using the quote-counting helpers
 * and GetHandleData to strip quotes and collapse doubled ones. Supported field types are int,
 * float, string and comma lists of int or float; such a list must be quoted in the file, because
 * its commas would otherwise split the cell.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Globalization;
using UnityEngine;

public class CSVReader
{
	public CSVReader()
	{
	}
	
	/// <summary>
	/// Returns null when the file is missing. The whole text is trimmed and split on '\n', and each
	/// row is trimmed, which removes '\r' line endings. The array has one slot per data row.
	/// Instances are created from t.Name, so the type needs a parameterless constructor and a name
	/// that resolves without a namespace. Header names with no matching field are logged and their
	/// column is skipped; rows shorter than the header leave later fields at their defaults, and
	/// longer rows ignore the extra cells.
	/// </summary>
	public static Array GetObects(Type t, string fileName)
	{
		string str = LoadCsvFile(fileName);

		if (str == null) {
			Debug.LogError (fileName + " File is empty!");
			return null;
		}

		string[] lines = str.Trim().Split('\n');
		Array array =  Array.CreateInstance(t, lines.Length - 1);

		string[] fields = AddNewDataLine (lines [0].Trim ());
        FieldInfo[] fieldInfo = new FieldInfo[fields.Length];

		for( int i =0; i < fields.Length; ++ i ){
            fieldInfo[i] = t.GetField(fields[i].Trim());
			if( fieldInfo[i] == null )
			{
				Debug.Log (fields[i].Trim () + " no such field!"); 
			}
		}
		
		for(int l = 1; l < lines.Length; ++ l )
		{
			fields = AddNewDataLine(lines[l].Trim());
			array.SetValue(t.Assembly.CreateInstance(t.Name), l-1);
            for (int i = 0; i < fields.Length && i < fieldInfo.Length; ++i)
            {
                if(fieldInfo[i] != null)
				    SetValue(fieldInfo[i], array.GetValue(l - 1), fields[i].Trim());
			}
        }
		return array;
	}

	/// <summary>
	/// Parses a comma list such as "3,5,8" into [3,5,8]; any non-numeric entry throws
	/// FormatException.
	/// </summary>
	public static int[] StringToInts(string str)
	{
		string[] strs = str.Trim().Split(',');

		int[] outvalue = new int[strs.Length];
		for (int i = 0; i < strs.Length; ++i) {
			outvalue[i] = int.Parse(strs[i]);
		}
		return outvalue;
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5,1.25" reads the same whatever the device locale.
	/// </summary>
	public static float[] StringToFloats(string str)
	{
		string[] strs = str.Trim().Split(',');
		
		float[] outvalue = new float[strs.Length];
		for (int i = 0; i < strs.Length; ++i) {
			outvalue[i] = float.Parse(strs[i], CultureInfo.InvariantCulture);
		}
		return outvalue;
	}

	/// <summary>
	/// Empty cells give 0 for numbers and null for arrays; strings are stored as given, including
	/// empty ones. Any other field type is left unset and logged.
	/// </summary>
	public static void SetValue(FieldInfo f, object ob, string value)
	{
		if (f.FieldType == typeof(int)) {
			if( string.IsNullOrEmpty(value) )
				f.SetValue (ob, 0);
			else
				f.SetValue (ob, int.Parse (value));
		}
		else if (f.FieldType == typeof(float)) {
			if( string.IsNullOrEmpty(value) )
				f.SetValue (ob, (float)0);
			else
				f.SetValue (ob, float.Parse (value, CultureInfo.InvariantCulture));
		}
		else if (f.FieldType == typeof(int[])) {	// int[]
			if( string.IsNullOrEmpty(value) )
				f.SetValue (ob, null);
			else
				f.SetValue (ob, CSVReader.StringToInts (value));
		}
		else if (f.FieldType == typeof(float[])) {	// float[]
			if( string.IsNullOrEmpty(value) )
				f.SetValue (ob, null);
			else
				f.SetValue (ob, CSVReader.StringToFloats (value));
		}
		else if (f.FieldType == typeof(string)) {
            f.SetValue(ob, value);
		}
		else 
			Debug.LogError ("Unkown type : " + f.FieldType.ToString());
	}

    private static string LoadCsvFile(string fileName)
    {
        if (!File.Exists(fileName))
        {
            Debug.LogError("csv not exists : " + fileName);
            return null;
        }

        StreamReader sr = new StreamReader(fileName);
        String str = sr.ReadToEnd();
        sr.Close();
        return str;
    }

    /// <summary>
    /// Splits a row on commas, then rejoins the pieces of one quoted cell. Example: a,"b,c",d
    /// splits into a, "b and c" plus d. The piece "b opens a quote run without closing it, so
    /// pieces are gathered until c" closes it, giving a, then b,c, then d. A quote still open at
    /// the end of the row throws.
    /// </summary>
    public static string[] AddNewDataLine(string newDataLine)
    {
        ArrayList dataTable = new ArrayList();
        string[] dataCell = newDataLine.Split(new char[] { ',' }, System.StringSplitOptions.None);

        bool weHaveOddStartQuota = false;
        string tempStr = string.Empty;

        for (int i = 0; i < dataCell.Length; i++)
        {
            if (weHaveOddStartQuota)
            {
                tempStr += ("," + dataCell[i]);
                if (IfOddEndQuota(dataCell[i])) //odd end
                {
                    dataTable.Add(GetHandleData(tempStr));
                    weHaveOddStartQuota = false;
                }
                else
                {
                    //even end
                }
            }
            else
            {
                if (IfOddStartQuota(dataCell[i]))
                {
                    // A piece that opens and closes itself, like "x", and has an even total quote
                    // count is a whole quoted cell; a lone quote character falls through to
                    // gathering.
                    if (IfOddEndQuota(dataCell[i]) && dataCell[i].Length > 2 && !IfOddQuota(dataCell[i])) //has both start and end
                    {
                        dataTable.Add(GetHandleData(dataCell[i]));
                        weHaveOddStartQuota = false;
                    }
                    else
                    {
                        weHaveOddStartQuota = true;
                        tempStr = dataCell[i];
                    }
                }
                else
                {
                    dataTable.Add(GetHandleData(dataCell[i]));
                }
            }
        }
        if (weHaveOddStartQuota)
        {
            throw new System.Exception("数据格式有问题");
        }
        return (string[])dataTable.ToArray(typeof(string));
    }

    /// <summary>
    /// use this funciton to check the giving string end with odd number quota
    /// </summary>
    public static bool IfOddEndQuota(string dataCell)
    {
        // Counts only the trailing run of quotes, so x"" (an escaped quote) ends with 2 and does
        // not close a cell.
        int count = 0;
        for (int i = dataCell.Length - 1; i >= 0; i--)
        {
            if (dataCell[i] == '"')
                count++;
            else
                break;
        }
        bool result = false;
        if (count % 2 == 1)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// use this funciton to check the giving string begin with odd number quota
    /// </summary>
    public static bool IfOddStartQuota(string dataCell)
    {
        int count = 0;
        for (int i = 0; i < dataCell.Length; i++)
        {
            if (dataCell[i] == '"')
                count++;
            else
                break;
        }
        bool result = false;
        if (count % 2 == 1)
        {
            result = true;
        }
        return result;
    }

    public static bool IfOddQuota(string dataLine)
    {
        // Counts every quote in the string, not just the leading or trailing run.
        int count = 0;
        for (int i = 0; i < dataLine.Length; i++)
        {
            if (dataLine[i] == '"')
                count++;
        }
        bool result = false;
        if (count % 2 == 1)
        {
            result = true;
        }
        return result;
    }

    public static string GetHandleData(string fileCellData)
    {
        // Removes the surrounding quotes and turns doubled quotes into single ones: "say ""hi"""
        // becomes say "hi". An odd leading run without an odd trailing run throws. A cell that
        // starts with an even run, such as "", loses one character from each end, so "" becomes
        // empty.
        if (fileCellData == string.Empty)
        {
            return string.Empty;
        }
        else if (IfOddStartQuota(fileCellData)) //has odd start
        {
            if (IfOddEndQuota(fileCellData)) // and has odd end
            {
                return fileCellData.Substring(1, fileCellData.Length - 2).Replace("\"\"", "\"");
            }
            else
            {
                throw new System.Exception("数据引号无法匹配" + fileCellData);
            }
        }
        else if (fileCellData.Length >= 2 && fileCellData[0] == '"')
        {
            fileCellData = fileCellData.Substring(1, fileCellData.Length - 2).Replace("\"\"", "\"");
        }

        return fileCellData;
    }
}
