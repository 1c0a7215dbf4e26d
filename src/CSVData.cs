/*
 * Loads one CSV table from a given string, a Resources text asset or an asset bundle's main asset,
 * then indexes it two ways. headerList maps each header name to its column index, and _Data maps
 * the first field of every later row to that row's parsed values. GetValue reads a cell by row key
 * and column name or index. The indexer instead hands back the single static CSVSingleUnit,
 * repointed at the requested row, so callers can read its cells by header name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using We5CsvReader;
using UnityEngine;

public class CSVData
{
	/// <summary>
	/// Shared by every CSVData instance; each load replaces it, and a row returned by the indexer
	/// follows the last row looked up.
	/// </summary>
	public static CSVSingleUnit currentUnit;
	public Dictionary <string, ArrayList> _Data;	
	public Dictionary <string, int> headerList;
	public string name;

	public CSVData(string csvName, bool isLocal, string useThisText)
	{
		name = csvName;
		_Data = new Dictionary<string, ArrayList>();
		StringReader sr = null;

		
		if(useThisText != null)
		{
			sr = new StringReader(useThisText);
		}
		else if(isLocal)
		{
			TextAsset stext = Resources.Load(csvName, typeof(TextAsset)) as TextAsset;
			sr = new StringReader(stext.text);
		}
		else//combo
		{
			UnityEngine.Object ta = DownloadMgr.Instance.getAssetBundle(csvName).mainAsset;
			if(ta == null)
			{
				DebugConsole.LogWarning ("WARNING: CSVData can not find file:" + csvName + "! METHOD: " + MethodBase.GetCurrentMethod().ToString());
				return;
			}
			
			CsvElementHolder element = (CsvElementHolder) ta;
			sr = new StringReader(element.content);
		}

		string line = string.Empty;
		// Only the third line is kept, so the header must sit on line three. A text with fewer
		// than three lines reaches the null check below, and the constructor returns with no rows.
		for(int i = 0; i < 3; ++ i)
			line = sr.ReadLine();
		if(line == null)
		{
			sr.Close();
			DebugConsole.LogWarning (
				"WARNING: CSVData  file:" + csvName + " content is Empty! METHOD: " + MethodBase.GetCurrentMethod().ToString());
			return;
		}

		headerList = new Dictionary<string, int>();
		ArrayList values = CsvReader.CSVParser(line);
		// Dictionary.Add throws on a repeated key, so header names must be unique, and so must row
		// keys below.
		for(int j = 0; j < values.Count; ++ j)
			headerList.Add(values[j].ToString(), j);

		for(;(line = sr.ReadLine())!= null;)
		{
			values = CsvReader.CSVParser(line);
			string primaryKey = values[0].ToString();
			_Data.Add(primaryKey, values);
		}
		sr.Close();

		currentUnit = new CSVSingleUnit(this);
	}

	~CSVData()
	{
		if(currentUnit != null && currentUnit.parentRef == this)
		{
			currentUnit.parentRef = null;
			currentUnit._Data = null;
			currentUnit = null;
		}
		foreach(ArrayList a in _Data.Values)
			a.Clear();
		_Data.Clear();
		headerList.Clear();
		headerList = null;
	}
	
	/// <summary>
	/// Repoints the shared static unit instead of creating one. A unit obtained earlier, from this
	/// or any other table, now reads this row. A missing key returns null.
	/// </summary>
	public CSVSingleUnit this[string row]
	{
		get
		{
			ArrayList findResult;
			if(_Data.TryGetValue(row, out findResult))
			{
				currentUnit.parentRef = this;
				currentUnit._Data = findResult;
				return currentUnit;
			}
			return null;
		}
	}

	public int GetRowCount()
	{
		return _Data.Count;
	}

	public string GetValue(int row, string col)
	{
		// The number becomes a key string, so 3 finds the row whose first field is "3", not the
		// third row.
		return GetValue(row.ToString(), col);
	}

	public string GetValue(string row, string col)
	{
		ArrayList findResult;
		int target;

		if(!headerList.TryGetValue(col, out target))
			return null;

		if(_Data.TryGetValue(row, out findResult))
		{
			// Rows shorter than the header give null for their missing trailing columns.
			if(target >= findResult.Count)
				return null;
			return findResult[target].ToString();
		}
		return null;
	}

	public string GetValue(string row, int col)
	{
		ArrayList findResult;
		
		if(_Data.TryGetValue(row, out findResult))
		{
			if(col >= findResult.Count)
				return null;
			return findResult[col].ToString();
		}
		return null;
	}

	public class CSVSingleUnit
	{
		public CSVData parentRef;
		public ArrayList _Data;

		public CSVSingleUnit(CSVData myParent)
		{
			parentRef = myParent;
		}

		/// <summary>
		/// The argument is matched against the parent table's header names, not row keys.
		/// </summary>
		public string this[string row]
		{
			get
			{
				int pos;
				if(!parentRef.headerList.TryGetValue(row, out pos))
					return null;
				if(pos >= _Data.Count)
					return null;
				return _Data[pos].ToString();
			}
		}

	}
}
