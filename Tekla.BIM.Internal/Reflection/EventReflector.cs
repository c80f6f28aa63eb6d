/*
 * Reads an event's current subscribers through the non-public delegate field that has the event's
 * name on its declaring type.
 */
using System;
using System.Reflection;

namespace Tekla.BIM.Internal.Reflection
{
    public static class EventReflector
    {
        public static bool TryGetInvocationList(this EventInfo eventInfo, object target, out Delegate[] invocationList)
        {
            if (eventInfo.DeclaringType != null)
            {
                FieldInfo fieldInfo = eventInfo.DeclaringType.GetField(eventInfo.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);

                Delegate eventHandler;
                if (fieldInfo != null && fieldInfo.TryGetValue(target, out eventHandler))
                {
                    // A null field means no subscribers, which still counts as success with an
                    // empty list.
                    invocationList = eventHandler != null ? eventHandler.GetInvocationList() : new Delegate[0];
                    return true;
                }
            }

            // No such field, or a value that can't be read as a Delegate, gives false.
            invocationList = new Delegate[0];
            return false;
        }
    }
}
