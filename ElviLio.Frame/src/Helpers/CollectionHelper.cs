/*
 * Adds an item to any ICollection on the WPF application's UI thread, so a background thread can
 * fill a collection that the view is bound to.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace ElviLio.Frame.Helpers
{
    /// <summary>
    /// ObservableCollection相关的辅助方法工具类
    /// </summary>
    public static class CollectionHelper
    {
        /// <summary>
        /// 实时添加对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="addObject"></param>
        public static void InvokeAdd<T>(this ICollection<T> collection, T addObject)
        {
            // Dispatcher.Invoke blocks the calling thread until the add has run on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                collection.Add(addObject);
            }));
        }
    }
}
