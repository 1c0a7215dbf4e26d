/*
 * Adds an offset to a named property of an object through reflection, pooling instances in a
 * static queue. Get reuses a queued instance or makes a new one, Reset binds the target and finds
 * the public property by name or throws, and setting accelateValue adds the value to the
 * property's current value. Recycle unbinds the property, so Reset must run before the next set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SeasonsGreetings
{
	internal class AccelateObj
	{
		//************************************
		// 加速器
		//************************************
		object						m_target;
		string 						m_attrName;		// 影响属性
		double						m_accelateValue;	// 加速值 
		
		System.Reflection.PropertyInfo			m_properties;
		
		public AccelateObj()
		{}
		
		static Queue<AccelateObj> m_recycle = new Queue<AccelateObj>();
		public static AccelateObj Get()
		{
			if(m_recycle.Count == 0)
			{
				return new AccelateObj();
			}
			return m_recycle.Dequeue();
		}
		public static void Recycle(AccelateObj obj)
		{
			obj.m_properties = null;
			obj.m_accelateValue = 0;
			
			m_recycle.Enqueue(obj);
		}
		
		public void Reset(object target,string attrName)
		{
			m_target = target;
			m_attrName = attrName;
			m_properties = target.GetType().GetProperty(m_attrName);
			if(m_properties == null)
			{
				throw new Exception(string.Format("Can't find properties:{0} in object:{1} at AccelateObj",m_attrName,target.GetType().Name));
			}
		}
		
		public double accelateValue
		{
			get { return m_accelateValue; }
			// Each set adds to what the property holds now rather than replacing it: a float
			// property at 10 set to 2 twice ends at 14.
			set { 
				m_accelateValue = value;
				
				var curValue = m_properties.GetValue(m_target,null);
				Debug.Log(string.Format("accelate: final:{0}, original:{1}, accelate: {2}", Convert.ToSingle(curValue)+(float)value ,curValue,value));
				
				// 计算并设置新值
				if(m_properties.PropertyType == typeof(float) )
				{
					m_properties.SetValue(m_target,(float)value + (float)curValue,null);
				}
				else if(m_properties.PropertyType == typeof(Int32) )
				{
					m_properties.SetValue(m_target,(Int32)value + (Int32)curValue,null);
				}
				else
				{
					m_properties.SetValue(m_target,value+ (double)curValue,null);
				}
			}
		}
	}
}
