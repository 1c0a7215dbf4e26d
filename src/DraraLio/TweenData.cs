/*
 * TweenData drives one numeric property of a target object by reflection, moving it linearly from
 * a start value to an end value between two times in the caller's elapsed-time units. A caller
 * passes the elapsed time to UpdateTarget to write the property, or to PeekCurTweenValue to read
 * the value without writing. AccelateObj adds an offset to a property's current value and keeps a
 * static pool served through Get and Recycle. Both find the property by name in Reset and write it
 * as float, int or double according to its declared type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DraraLio
{
    class TweenData
    {
        private int m_groupId;
        private object m_target;
        private PropertyInfo m_properties;
        private string m_attribute;

        private double m_valueFrom;
        private double m_valueTo;

        private int m_timeFrom;
        private int m_timeTo;

        private Action m_finishCb;
        private bool m_beStall;

        private bool m_beFinish;

        private double m_rate = 0;

        public TweenData()
        {

        }

        /// <summary>
        /// Validates the time window, works out the slope and finds the property. It must run
        /// before any update. An unknown property name throws after the fields have already been
        /// assigned.
        /// </summary>
        public void Reset(int groupId, object target, string attribute
            , double valueFrom, double valueTo, int timeFrom, int timeTo, Action finishCb)
        {

            if (timeFrom < 0)
            {
                throw new Exception("timeFrom must >= 0");
            }
            if (timeFrom >= timeTo)
            { 
                throw new Exception("timeTo must > timeFrom");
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

            // Slope in value per time unit. Example: 0 to 100 over times 200 to 700 gives 0.2, so
            // at time 450 the value is 0 + 0.2 × 250 = 50. The check above keeps the divisor
            // positive.
            m_rate = (m_valueTo - m_valueFrom) / (m_timeTo - m_timeFrom);

            Type objType = m_target.GetType();

            m_properties = objType.GetProperty(m_attribute);

            if (m_properties == null)
            {
                throw new Exception(string.Format("Can't find properties:{0} in object:{1}",
                    m_attribute, objType.Name));
            }
        }

        /// <summary>
        /// Uses the same curve as UpdateTarget, clamped to the start value before timeFrom and to
        /// the end value from timeTo on. It changes neither the target nor the finish state.
        /// </summary>
        internal double PeekCurTweenValue(int passTime)
        {
            if (passTime < m_timeFrom)
            {
                return m_valueFrom;
            }
            else if (passTime >= m_timeTo)
            {
                return m_valueTo;
            }
            else
            {
                double rate = m_rate * (passTime - m_timeFrom);
                return m_valueFrom + rate;
            }

        }

        internal void UpdateTarget(int passTime, double extraOffset = 0)
        {

            // A stalled tween writes nothing and keeps its finish flag as it was.
            if (m_beStall)
            {
                return;
            }

            // Before the window nothing is written. The finish flag is cleared, so moving time
            // backwards lets the callback fire again.
            if (passTime < m_timeFrom)
            {
                m_beFinish = false;
                return;
            }
            else if (passTime >= m_timeTo)
            {

                // Every update at or past timeTo writes the end value again, until the tween is
                // stalled or removed; the finish callback runs only on the update that reaches
                // timeTo. extraOffset is not applied here.
                _SetValue(m_valueTo);
                bool beFirstFinish = !m_beFinish;
                m_beFinish = true;

                if (m_finishCb != null && beFirstFinish)
                {
                    m_finishCb();
                }
            }
            else
            {
                double rate = m_rate * (passTime - m_timeFrom);
                // extraOffset applies only inside the window.
                _SetValue(m_valueFrom + rate + extraOffset);

                m_beFinish = false;
            }
        }

        /// <summary>
        /// Narrowing to int truncates toward zero, so 49.9 becomes 49. Any other property type
        /// receives a boxed double, so SetValue throws unless the property is a double.
        /// </summary>
        private void _SetValue(double value)
        {
            if (m_properties.PropertyType == typeof(float))
            {
                m_properties.SetValue(m_target, (float)value, null);
            }
            else if (m_properties.PropertyType == typeof(int))
            {
                m_properties.SetValue(m_target, (int)value, null);
            }
            else
            {
                m_properties.SetValue(m_target, value, null);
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
            get { return m_timeFrom; }
        }

        internal double toTime
        {
            get { return m_timeTo; }
        }

    }

    /// <summary>
    /// Pools instances in a static queue. Get reuses a recycled instance or makes a new one, and
    /// Reset must run before accelateValue is set.
    /// </summary>
    class AccelateObj
    {
        private static Queue<AccelateObj> m_recycle = new Queue<AccelateObj>();
        public static AccelateObj Get()
        {
            if (m_recycle.Count == 0)
            {
                return new AccelateObj();
            }

            return m_recycle.Dequeue();
        }

        public static void Recycle(AccelateObj obj)
        {
            // Clears the property and offset but keeps the target reference until the next Reset.
            obj.m_properties = null;
            obj.m_accelateValue = 0;

            m_recycle.Enqueue(obj);
        }

        public void Reset(object target, string attrName)
        {
            m_target = target;
            m_attrName = attrName;
            m_properties = target.GetType().GetProperty(m_attrName);

            if (m_properties == null)
            {
                throw new Exception(string.Format("Can't find properties:{0} in object:{1} at AccelateObj",
                    m_attrName, target.GetType().Name));
            }
        }

        public double accelateValue
        {
            get
            {
                return m_accelateValue;
            }
            set
            {
                m_accelateValue = value;
                // Each set adds the value to what the property holds now, so offsets build up.
                // Setting 2 twice on a property at 10 leaves 14, while the getter returns only the
                // last value set, 2.
                var finalV = m_properties.GetValue(m_target, null);

                // Logs the expected result, the value before the add, and the offset on every set.
                Debug.Log(String.Format("accelate: final:{0}, original:{1}, accelate: {2}",
                    Convert.ToSingle(finalV) + (float)value, finalV, value));

                if (m_properties.PropertyType == typeof(float))
                {
                    // The current value is cast to the property's own type, so float, int and
                    // double properties each take the matching branch.
                    m_properties.SetValue(m_target, (float)value + (float)finalV, null);
                }
                else if (m_properties.PropertyType == typeof(int))
                {
                    m_properties.SetValue(m_target, (int)value + (int)finalV, null);
                }
                else
                {
                    m_properties.SetValue(m_target, value + (double)finalV, null);
                }
            }
        }

        private object m_target;
        private string m_attrName;
        private double m_accelateValue;
        private PropertyInfo m_properties;
    }
}
