/*
 * Turns an object into a readable string by recursion: null prints as null, List<T> and arrays as
 * bracketed comma-separated items, class instances as braces holding name:value for every instance
 * field, and value types through Convert.ToString.
 */
using UnityEngine;
using Bralefen.Common;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings{
	internal class TraceLog{
		public TraceLog(){}
		
		// 输出obj数据
		public static string toStr(object src){
			try{
				if(src == null){
					return "null";
				}
				Type ty = src.GetType();
				// The generic check runs first so a List is listed by item rather than by field;
				// any other generic type, such as a Dictionary, yields an empty string.
				if(ty.IsGenericType){
					string rt = string.Empty;
					if(ty.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)){
						rt += "[";
						System.Collections.IList list = src as System.Collections.IList;
						for(int i = 0; i < list.Count ; i++){
							rt += toStr(list[i]);
							if(i < list.Count -1){
								rt += ",";
							}
						}
						rt += "]";
					}
					return rt;
				}
				
				if(ty.IsArray){
					string rt = string.Empty;
					Array arr = src as Array;
					rt += "[";
					for(int i = 0 ; i < arr.Length;i++){
						rt += toStr(arr.GetValue(i));
						if(i < arr.Length - 1){
							rt += ",";
						}
					}
					rt += "]";
					return rt;
				}
				
				if(ty.IsClass){
					string rt = "{";
					FieldInfo[] fs = ty.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
					for(int i = 0; i < fs.Length ; i++){
						FieldInfo f = fs[i];
						object tobj = f.GetValue(src);
						rt += string.Format("{0}:{1}",f.Name,toStr(tobj));
						if(i < fs.Length-1){
							rt += ",";
						}
					}
					rt += "}";
					return rt;
				}
				else if(ty.IsValueType){
					// Convert.ToString uses the current culture, so 1.5 may print as 1,5.
					return Convert.ToString( src );
				}
				
				throw new System.Exception(string.Format("TraceLog failed, unknown type:{0}",src.GetType().Name));
			}catch(System.Exception e){
				throw e;
			}
		}
	}
}
