/*
 * Gallery data: a bindable list of categories, each with a bindable list of items of type T. The
 * collections are created with the object and can only be filled, not replaced.
 */
using System.Collections.ObjectModel;

namespace ElviLio.ControlDataLibrary
{
    /// <summary>
    /// 画廊数据：分类列表和选中项
    /// </summary>
    public class GalleryData<T> : ControlData
    {
        public T SelectedItem { get; set; }

        public ObservableCollection<GalleryCategoryData<T>> CategoryDataCollection { get; } = new ObservableCollection<GalleryCategoryData<T>>();
    }

    /// <summary>
    /// 画廊的一个分类及其各项
    /// </summary>
    public class GalleryCategoryData<T> : ControlData
    {
        public ObservableCollection<T> GalleryItemDataCollection { get; } = new ObservableCollection<T>();
    }
}
