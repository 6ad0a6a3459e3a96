// Stand-in for the Transitions animation library (Transitions.dll): a transition sets each
// property to its destination value when it runs, without animating in between.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Transitions
{
    public interface ITransitionType
    {
    }

    /// <summary>Ease-in/ease-out timing; its length is kept but nothing is animated.</summary>
    public class TransitionType_EaseInEaseOut : ITransitionType
    {
        public TransitionType_EaseInEaseOut(int iTransitionTime)
        {
            TransitionTime = iTransitionTime;
        }

        public int TransitionTime { get; private set; }
    }

    public class Transition
    {
        private readonly ITransitionType _transitionType;
        private readonly List<KeyValuePair<PropertyInfo, object[]>> _properties = new List<KeyValuePair<PropertyInfo, object[]>>();

        public Transition(ITransitionType transitionMethod)
        {
            _transitionType = transitionMethod;
        }

        public void add(object target, string strPropertyName, object destinationValue)
        {
            PropertyInfo property = target.GetType().GetProperty(strPropertyName);
            if (property == null)
            {
                throw new Exception("Object: " + target + " does not have the property: " + strPropertyName);
            }
            _properties.Add(new KeyValuePair<PropertyInfo, object[]>(property, new object[] { target, destinationValue }));
        }

        /// <summary>
        /// Sets every value at once, in the order added, before returning, and keeps no timer; the
        /// library's run instead returns at once and changes the properties step by step over the
        /// transition time.
        /// </summary>
        public void run()
        {
            foreach (KeyValuePair<PropertyInfo, object[]> item in _properties)
            {
                object value = Convert.ChangeType(item.Value[1], item.Key.PropertyType);
                item.Key.SetValue(item.Value[0], value, null);
            }
        }
    }
}
