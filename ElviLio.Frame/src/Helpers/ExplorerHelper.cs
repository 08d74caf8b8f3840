/*
 * Static file-system helpers built on System.IO. IsDir sorts a path into directory (true), file
 * (false) or neither existing (null), and the listing and delete helpers branch on that result.
 * Every method catches any exception and rethrows it as a plain Exception whose message joins the
 * path and the original message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ElviLio.Frame.Helpers
{
    /// <summary>
    /// 资源管理帮助类
    /// </summary>
    class ExplorerHelper
    {
        /// <summary>
        /// 判读文件路径是文件夹还是文件
        /// </summary>
        /// <param name="filepath">文件路径</param>
        /// <returns></returns>
        public static bool? IsDir(string filepath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                // FileInfo.Exists is false for a directory, so the extra Directory.Exists check
                // keeps existing folders from being reported as missing; only a path that is
                // neither a file nor a folder returns null.
                if (fileInfo == null || (!fileInfo.Exists && !Directory.Exists(filepath)))
                    return null;
                // Attributes is a flags value, so a bit test is used; a folder may also carry
                // Hidden, System and other bits.
                if((fileInfo.Attributes & FileAttributes.Directory) != 0)
                {
                    //为文件夹
                    return true;
                }
                //为文件
                return false;
            }
            catch (Exception ex)
            {
                // Covers bad path formats, access failures and similar errors; only the message
                // text of the original error is kept.
                throw new Exception("获取" + filepath + "的信息失败:" + ex.Message);
            } 
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="directoryPath">文件路径</param>
        /// <param name="writeable">文件夹是否需要重写</param>
        public static void CreateDirectory(string directoryPath, bool writeable)
        {
            try
            {
                //如果指定的文件夹不存在则创建
                if (!Directory.Exists(directoryPath))
                {
                    // Directory.CreateDirectory also creates any missing parent folders along the
                    // path.
                    Directory.CreateDirectory(directoryPath);
                }
                else
                {
                    //如果文件夹存在 且 为重写则删除然后创建
                    if (writeable)
                    {
                        // With writeable set, the existing folder and everything under it is
                        // removed recursively and an empty folder is recreated, so all prior
                        // contents are lost.
                        Directory.Delete(directoryPath, true);
                        Directory.CreateDirectory(directoryPath);
                    }   
                }
            }
            catch (Exception ex)
            {
                throw new Exception("创建文件夹" + directoryPath + "失败:" + ex.Message);
            } 
        }

        #region 当前目录下数据项
        /// <summary>
        /// 获取指定目录下一级子目录的文件信息
        /// </summary>
        /// <param name="directoryPath">资源路径</param>
        /// <param name="isGetDirectoryItems">是否返回文件夹列表</param>
        /// <param name="isGetFileItems">是否返回文件列表</param>
        /// <param name="isGetHiddenItems">是否返回隐藏项</param>
        /// <returns></returns>
        public static List<FileSystemInfo> GetDirectoryChildrenItems(string directoryPath, bool isGetDirectoryItems, bool isGetFileItems, bool isGetHiddenItems)
        {
            try
            {
                List<FileSystemInfo> items = new List<FileSystemInfo>();
                // Only an existing directory is listed; a file path or a missing path gives an
                // empty list rather than an error.
                if (IsDir(directoryPath) == true)
                {
                    var directoryInfo = new DirectoryInfo(directoryPath);

                    //获取目录和文件，是否为显示标识
                    if (isGetDirectoryItems)
                    {
                        if (isGetHiddenItems)
                        {
                            // With hidden items requested, every immediate subfolder is added
                            // unfiltered.
                            items.AddRange(directoryInfo.GetDirectories());
                        }
                        else
                        {
                            foreach (var item in directoryInfo.GetDirectories())
                            {
                                // Hidden is tested as a single bit, so a folder that is also
                                // System or ReadOnly is still skipped when it is hidden.
                                if ((item.Attributes & FileAttributes.Hidden) != 0)
                                {
                                    //为隐藏文件，则穿透
                                    continue;
                                }
                                items.Add(item);
                            }
                        }
                    }
                    // Folders are added before files, so the result holds all folders first, then
                    // all files, each group in the order DirectoryInfo returns it.
                    if (isGetFileItems)
                    {
                        if (isGetHiddenItems)
                        {
                            items.AddRange(directoryInfo.GetFiles());
                        }
                        else
                        {
                            foreach (var item in directoryInfo.GetFiles())
                            {
                                if ((item.Attributes & FileAttributes.Hidden) != 0)
                                {
                                    //为隐藏文件，则穿透
                                    continue;
                                }
                                items.Add(item);
                            }
                        }
                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                throw new Exception("获取文件夹" + directoryPath + "的子项失败：" + ex.Message);
            }
            
        }
        #endregion

        #region 当前删除选中项
        /// <summary>
        /// 删除指定的文件／文件夹
        /// </summary>
        /// <param name="itemPath">文件／文件夹</param>
        public static void DeleteItem(string itemPath)
        {
            try
            {
                // IsDir runs up to twice; a path that is neither file nor folder gives null both
                // times, and nothing is deleted, with no error.
                if (IsDir(itemPath) == true)
                {
                    //删除文件夹
                    Directory.Delete(itemPath, true);
                }
                else if (IsDir(itemPath) == false)
                {
                    //删除文件
                    File.Delete(itemPath);
                }
            }
            catch (Exception ex)
            {
                // Failures from IsDir, such as a bad path format, also land here, with their
                // message wrapped a second time.
                throw new Exception("删除" + itemPath + "失败:" + ex.Message);
            }
        }  
        #endregion

    }
}
