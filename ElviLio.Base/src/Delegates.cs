using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base
{
    // Group events of SGroupManager: the id of the group added, deleted or renamed.
    public delegate void AddGroupHandler(ulong groupID);
    public delegate void DeleteGroupHandler(ulong groupID);
    public delegate void SetGroupNameHandler(ulong groupID);

    // Model events of SModelManager: the ids of the models concerned.
    public delegate void DeleteModelHandler(List<ulong> modelIdList);
    public delegate void PasteModelHandler(List<ulong> modelIdList);
    public delegate void BeforeMoveModelHandler(List<ulong> modelIdList);
    public delegate void AfterMoveModelHandler(List<ulong> modelIdList);
    /// <summary>Index the model was inserted at (-1 for the end) and its id.</summary>
    public delegate void InsertModelHandler(int index, ulong modelID);
    public delegate void BeforeReplaceModelHandler(ulong modelID);
    public delegate void AfterReplaceModelHandler(ulong modelID);
    public delegate void RenameModelHandler(ulong modelID);
    public delegate void SetMaterialHandler(ulong modelID);
    /// <summary>Id of the parent whose children are replaced, and the new children.</summary>
    public delegate void ReplaceChildrenHandler(ulong parentID, List<SModel> models);

    // Selection events of Selector.
    public delegate void ClearShapeHandler();
    public delegate void RemoveShapeHandler(SShape shape);

    // AnimationManager: the animation data has been set up.
    public delegate void InitAnimationDataHandler();
}
