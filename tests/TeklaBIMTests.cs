/*
 * Tests the list extension methods and the Debug listener. The collection test grows and shrinks
 * one list through each helper in turn and checks its order. The Debug test registers a listener
 * that tags each message it gets, then checks which callback each call reached and how its text
 * was formatted.
 */
using System;
using System.Collections.Generic;
using Tekla.BIM.Collections;
using Xunit;
using Debug = Tekla.BIM.Diagnostics.Debug;

namespace Tekla.Tests
{
    public class TeklaBIMTests
    {
        [Fact]
        public void CollectionHelpersAddAndRemoveRanges()
        {
            var list = new List<string> { "a" };
            Assert.False(list.AddIfNew("a"));
            Assert.True(list.AddIfNew("b"));
            // With the ignore-case comparer, "B" counts as a copy of "b", so nothing is added.
            Assert.False(list.AddIfNew("B", StringComparer.OrdinalIgnoreCase));

            // "b" is already there and the second "c" repeats the first, so only one "c" is added.
            list.AddRangeIfNew(new[] { "b", "c", "c" });
            list.AddRangeIfNew(new[] { "C", "d" }, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(new[] { "a", "b", "c", "d" }, list);

            // Plain AddRange appends even when the value is already present, which leaves a second
            // "a".
            list.AddRange(new[] { "a" });
            list.AddRange(new[] { 5 }, number => "n" + number);
            // From a,b,c,d,a,n5 this removes only the first "a" and the "b", skips "missing", and
            // leaves c,d,a,n5.
            list.RemoveRange(new[] { "a", "missing", "b" });
            Assert.Equal(new[] { "c", "d", "a", "n5" }, list);
        }

        [Fact]
        public void DebugListenerReceivesFormattedMessages()
        {
            var written = new List<string>();
            var listener = Debug.CreateListener(m => written.Add("w:" + m), m => written.Add("l:" + m));
            Debug.Listeners.Add(listener);
            try
            {
                Debug.Print("{0}+{1}", 1, 2);
                Debug.Write("{0}!", "x");
                Debug.Write("{braces}");
                Debug.WriteLine("{0}", 7);
                Debug.WriteLine("{plain}");
                Debug.WriteLine((object)3);
            }
            finally
            {
                Debug.Listeners.Remove(listener);
            }

            // Print and WriteLine reach the line callback and Write reaches the write callback.
            // Text with braces but no arguments is passed through as it is, not formatted.
            Assert.Equal(new[] { "l:1+2", "w:x!", "w:{braces}", "l:7", "l:{plain}", "l:3" }, written);
            Assert.Throws<ArgumentNullException>(() => Debug.CreateListener(null, m => { }));
            Assert.Throws<ArgumentNullException>(() => Debug.CreateListener(m => { }, null));
        }
    }
}
