/*
 * Creates and owns a native macro factory, and turns native macros into managed wrappers. The
 * constructor allocates a one-byte native block and initializes it with CloneMacroFactory,
 * deleting the block if that call throws. Dispose destroys and frees the factory. CreateCamera
 * wraps a fresh native macro in a plain CLICMacro while a factory exists. The static
 * CreateByCMacro picks a wrapper class by native macro type and copies the source into it.
 */
using System;

namespace TeamWorkCLI
{
    public class CLICMacroFactory: IDisposable
    {
        /// <summary>
        /// Owned native factory; it is non-null only between a successful constructor and Dispose,
        /// and CreateCamera returns null whenever it is null.
        /// </summary>
        protected unsafe TeamWork.CMacroFactory* m_MacroFactory;

        public unsafe CLICMacroFactory()
        {
            TeamWork.CMacroFactory* macroFactory = (TeamWork.CMacroFactory*)Module1.AllocateMemory(1ul);
            bool bCreated = false;
            TeamWork.CMacroFactory* createdFactory;
            try
            {
                // A null allocation leaves the factory pointer null instead of throwing.
                if (macroFactory != null)
                {
                    createdFactory = Module1.CloneMacroFactory(macroFactory);
                }
                else
                {
                    createdFactory = null;
                }
                bCreated = true;
            }
            finally
            {
                // True only when CloneMacroFactory threw, in which case the allocated block is
                // freed before the exception leaves the constructor.
                if (!bCreated)
                {
                    Module1.delete(macroFactory);
                }
            }
            m_MacroFactory = createdFactory;
        }

        public unsafe CLICMacro CreateCamera()
        {
            CLICMacro resultMacro = null;
            // The factory pointer only gates the call; the native macro itself comes from
            // Module1.CreateMacro, which is not given the factory.
            if (m_MacroFactory != null)
            {
                // Get native macro
                TeamWork.CMacro* macro = Module1.CreateMacro();
                // A null from CreateMacro gives a null result, not an empty wrapper.
                if (macro != null)
                {
                    resultMacro = new CLICMacro();
                    resultMacro.SetMacro(macro);
                }
            }
            return resultMacro;
        }

        /// <summary>
        /// Wraps a copy of the native macro at pMacro (as handed to a receive callback) in the
        /// wrapper class of its kind, so callers can test the type and read it after the callback.
        /// Returns null for a null pointer or a pointer that is no macro.
        /// </summary>
        public static unsafe CLICMacro CreateByCMacro(IntPtr pMacro)
        {
            TeamWork.CMacro* pSource = (TeamWork.CMacro*)pMacro.ToPointer();
            if (pSource == null)
            {
                return null;
            }
            CLICMacro resultMacro;
            // Each native macro type maps to exactly one wrapper class, and an unlisted type
            // returns null before anything is copied.
            switch (Module1.GetMacroType(pSource))
            {
                case TeamWork.MacroType.Macro: resultMacro = new CLICMacro(); break;
                // Camera macros get a CLICameraMacro constructed with false.
                case TeamWork.MacroType.Camera: resultMacro = new CLICameraMacro(false); break;
                case TeamWork.MacroType.View: resultMacro = new CLICViewMacro(); break;
                case TeamWork.MacroType.Scene: resultMacro = new CLICSceneMacro(); break;
                case TeamWork.MacroType.Group: resultMacro = new CLIGroupMacro(); break;
                case TeamWork.MacroType.GestureNote: resultMacro = new CLICGestureNoteMacro(); break;
                case TeamWork.MacroType.Section: resultMacro = new CLICSectionMacro(); break;
                case TeamWork.MacroType.TextNote: resultMacro = new CLICTextNoteMacro(); break;
                case TeamWork.MacroType.SequenceNote: resultMacro = new CLISequenceNoteMacro(); break;
                case TeamWork.MacroType.MeasureDistance: resultMacro = new CLIMeasureDistanceMacro(); break;
                case TeamWork.MacroType.Mark: resultMacro = new CLIMarkMacro(); break;
                case TeamWork.MacroType.MeasureAngle: resultMacro = new CLIMeasureAngleMacro(); break;
                case TeamWork.MacroType.SetRenderMode: resultMacro = new CLISetRenderModeMacro(); break;
                case TeamWork.MacroType.Menu: resultMacro = new CLIMenuMacro(); break;
                case TeamWork.MacroType.File: resultMacro = new CLIFileMacro(); break;
                case TeamWork.MacroType.Explosion: resultMacro = new CLICExplosionMacro(); break;
                case TeamWork.MacroType.Shape: resultMacro = new CLICShapeMacro(); break;
                case TeamWork.MacroType.WalkThrough: resultMacro = new CLICWalkThoughMacro(); break;
                case TeamWork.MacroType.Animation: resultMacro = new CLIAnimationMacro(); break;
                default: return null;
            }
            // The wrapper's own native macro takes the content of the source; a wrapper built without
            // one gets a copy.
            TeamWork.CMacro* pOwnMacro = resultMacro.GetMacro();
            // Example: for a Shape source, the CLICShapeMacro constructor has already made a
            // native shape macro, so GetMacro is non-null and the AssignMacro branch runs.
            if (pOwnMacro != null)
            {
                Module1.AssignMacro(pOwnMacro, pSource);
            }
            else
            {
                resultMacro.SetMacro(Module1.CopyMacro(pSource));
            }
            return resultMacro;
        }

        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // The factory is destroyed before it is deleted, then nulled so that a second
                // Dispose skips this block; Dispose(false) leaves the native factory in place.
                TeamWork.CMacroFactory* factory = m_MacroFactory;
                if (factory != null)
                {
                    Module1.DestroyMacroFactory(factory);
                    Module1.delete(factory);
                    m_MacroFactory = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
