/*
 * Holds two ints and a list of sbyte values, which the constructor starts empty, and passes all
 * three fields to AddValue in declaration order.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_ScriptInfo : Serializable
{
	public int m_iScriptNo;
	public int m_iScriptWildNum;
	public List<sbyte> m_cWildIs;


	public iG11_ScriptInfo()
	{
		m_cWildIs = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_iScriptNo);
		info.AddValue(() => m_iScriptWildNum);
		info.AddValue(() => m_cWildIs);
	}
}
