/*
 * Lists action kinds: playback controls plus move and rotation animations.
 */
using Newtonsoft.Json.Linq;
using System.Windows;

namespace ElviLio.Frame.Actions
{
    public enum JsonAction_Type
    {
        /// <summary>
        /// Value 0, so an unset field of this type reads as this member.
        /// </summary>
        JsonActionType_NULL,
        JsonActionType_Play,
        JsonActionType_Pause,
        JsonActionType_Stop,
        JsonActionType_Continue,
        JsonActionType_MoveAnimation,
        JsonActionType_RotationAnimation,
    }
}
