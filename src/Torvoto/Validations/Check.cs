/*
 * Validation helpers that all pass through IsTrue, which logs a Unity error when a condition is
 * false and returns the condition so callers can branch on it. The other methods only build the
 * condition and message: a non-null object, a non-empty array, a list without null, or a
 * collection without duplicate keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Torvoto.Validations
{
    public static class Check
    {
        private static bool IsRepeatedGroup<T, TKey>(IGrouping<TKey, T> gr) { return gr.Count() > 1; }

        public static bool IsKeyNotRepeated<T, TKey>(IEnumerable<T> collection, Func<T, TKey> keySelector, UnityEngine.Object context, string message = "")
        {
            if (collection == null) {
                Debug.LogErrorFormat("collection is null");
                return false;
            }

            if (keySelector == null) {
                Debug.LogErrorFormat("selector is null");
                return false;
            }

            // Groups items by the selector and keeps the groups with more than one member; for
            // keys A, B, A this yields a single group with key A.
            var duplicates = collection.GroupBy(keySelector).Where(IsRepeatedGroup);
            bool b = duplicates.Any();
            string[] keys = null;
            if (b) {
                var tkeys = duplicates.Select((gr) => (gr.Key)).ToArray();
                keys = tkeys.Select((k) => (k.ToString())).ToArray();
            }

            // The message is a format string whose {0} receives the duplicate keys joined by
            // commas, so "dup: {0}" becomes "dup: A, C". Without a message, only the context note
            // is logged, or nothing at all if context is also null.
            return IsTrue(!b, context, b && !string.IsNullOrEmpty(message)? string.Format(message, string.Join(", ", keys)): string.Empty);
        }

        public static bool IsNotNull(object obj, UnityEngine.Object context, string message = "") {
            return IsTrue(obj != null, context, message);
        }

        /// <summary>
        /// Here context defaults to null, unlike in the other checks.
        /// </summary>
        public static bool IsArrayNotNullOrEmpty<T>(T[] arr, UnityEngine.Object context = null, string message = "") {
            return IsTrue(arr != null && arr.Length != 0, context, message);
        }

        public static bool IsIListNotContainNull<T>(IList<T> list, UnityEngine.Object context, string message = "") where T : class {
            // Precondition: list must not be null, because Contains is called on it directly.
            return IsTrue(!list.Contains(null), context, message);
        }

        public static bool IsTrue(bool b, UnityEngine.Object context = null, string message = "") {
            if (!b) {
                // Logging order: the message with context, the message alone, a fixed note with
                // context, or nothing when both message and context are missing.
                if (!string.IsNullOrEmpty(message)) {
                    if (context != null) {
                        Debug.LogError(message, context);
                    }
                    else {
                        Debug.LogError(message);
                    }
                }
                else if (context != null) {
                    Debug.LogError("error at context", context);
                }
            }
            return b;
        }
    }
}
