/*
 * Drives one named property of an object linearly from one value to another across a window of
 * elapsed time. Reset checks the window, precomputes the change per time unit and finds the
 * property by reflection, and UpdateTarget writes the value for a given elapsed time, holding the
 * end value after the window and calling the finish callback on arrival. PeekCurTweenValue
 * computes the same value without writing, and beStall pauses all writes.
 */
using System;
using UnityEngine;

namespace SeasonsGreetings
{
	internal class TweenData
	{
		int m_groupId;
		
		object m_target;						// 目标对象
		System.Reflection.PropertyInfo m_properties;
		string m_attribute;					// 目标属性
		
		double m_valueFrom;						// 起始值
		double m_valueTo;						// 目标值
		
		int m_timeFrom;						// 开始时间
		int m_timeTo;
		
		System.Action m_finishCb;				// 完成回调函数
		
		bool m_beStall;							// 暂停
		bool m_beFinish;							// 是否完成
		
		double m_rate;
		
		public TweenData()
		{
		}
		
		//******************************************
		// target: tween的对象
		//******************************************
		public void Reset(int groupId,object target, string attribute, double valueFrom, double valueTo , int timeFrom , int timeTo,System.Action finishCb)
		{
			if(timeFrom < 0)
			{
				throw new System.Exception("timeFrom must >= 0");
			}
			
			if(timeFrom >= timeTo)
			{
				throw new System.Exception("timeTo must > timeFrom");
			}
			
			m_groupId = groupId;
			m_target = target;
			m_attribute = attribute;
			m_valueFrom = valueFrom;
			m_valueTo = valueTo;
			m_timeFrom = timeFrom;
			m_timeTo = timeTo;
			m_finishCb = finishCb;
			
			m_beFinish = false;
			m_beStall = false;
			
			// Example: from 0 to 100 over times 1000 to 1500 gives 0.2 per unit, so elapsed time
			// 1250 yields 50. The checks above keep the divisor above zero.
			m_rate = (m_valueTo - m_valueFrom )/ (m_timeTo - m_timeFrom);
			
			//---------------------
			// 初始化属性对象
			//---------------------
			Type tp = m_target.GetType();
			m_properties = tp.GetProperty(m_attribute);
			if(m_properties == null)
			{
				throw new System.Exception(string.Format("Can't find properties:{0} in object:{1}",m_attribute,tp.Name));
			}
		}
		
		internal double PeekCurTweenValue(int passTime)
		{
			if(passTime < m_timeFrom)
			{
				// Unlike UpdateTarget, which writes nothing before the window, this reports the
				// start value.
				return m_valueFrom;
			}
			else if(passTime >= m_timeTo)
			{
				return m_valueTo;
			}
			
			// 当前值
			double deltaTime = m_rate * (passTime - m_timeFrom);
			
			return m_valueFrom + deltaTime;
		}
		
		//******************************************
		// 输入时间，改变对象属性
		//******************************************
		internal void UpdateTarget(int passTime,double extraOffset = 0)
		{
			if(m_beStall)
			{
				return;
			}

			//------------------
			// 更改对象属性
			//------------------
			
			// 时间还没到
			if(passTime < m_timeFrom)
			{
				// Clearing the flag here means that moving time back before the window and then
				// past its end fires the callback again.
				m_beFinish = false;
				return;
			}
			// 时间已经过去了，设置为最终值
			else if(passTime >= m_timeTo)
			{
				_SetValue(m_valueTo);
				
				// 完成回调
				bool beFirstFinish = !m_beFinish;
				m_beFinish = true;
				if(m_finishCb != null && beFirstFinish)
				{
					m_finishCb();
				}
			}
			// 更改对象值
			else
			{
				double deltaTime = m_rate * (passTime - m_timeFrom);
				
				 // extraOffset applies only inside the window; the end value is written without
				 // it.
				 _SetValue(m_valueFrom + deltaTime + extraOffset );
				
				m_beFinish = false;
			}
		}
		
		private void _SetValue(double value)
		{
			if(m_properties.PropertyType == typeof(float) )
			{
				m_properties.SetValue(m_target,(float)value,null);
			}
			else if(m_properties.PropertyType == typeof(int) )
			{
				// The cast truncates toward zero, so 49.9 becomes 49; any other property type must
				// accept a boxed double.
				m_properties.SetValue(m_target,(int)value,null);
			}
			else
			{
				m_properties.SetValue(m_target,value,null);
			}
		}
		
		internal bool beFinish
		{
			get
			{
				return m_beFinish;
			}
		}
		
		internal bool beStall
		{
			get
			{
				return m_beStall;
			}
			set
			{
				m_beStall = value;
			}
		}
		
		internal int groupId
		{
			get
			{
				return m_groupId;
			}
		}
		
		internal double fromTime
		{
			get
			{
				return m_timeFrom;
			}
		}
		internal double toTime
		{
			get
			{
				return m_timeTo;
			}
		}


	}
	
	
}
