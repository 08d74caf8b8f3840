/*
 * Declares the operations common to a scene entity: its id and name, properties read by key,
 * visibility, colour and alpha with their restore calls, selection, children and its SVL path and
 * id. Bool results and arguments are marshaled as single bytes.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public interface SShape
    {
        ulong GetID();

        string GetName();

        void SetName(string name);

        string GetPropertyByKey(string key);

        [return: MarshalAs(UnmanagedType.U1)]
        bool Visible();

        void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible);

        SyriNex.Color GetColor();

        void SetColor(SyriNex.Color color);

        void SetAlpha(float alpha);

        void ResetAlpha();

        void RestoreColor();

        void RestoreAlpha();

        void Restore();

        void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsSelected();

        [return: MarshalAs(UnmanagedType.U1)]
        bool Clear();

        /// <summary>
        /// The list is untyped, so callers must cast each element to the type they expect.
        /// </summary>
        ArrayList GetChildren();

        string GetSVLPath();

        int GetSVLId();
    }
}
