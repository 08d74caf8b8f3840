// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: its animation
// file (the SA file, ".animation"). The stand-in's own XML layout holds the document's behaviour
// actions with their animations and key frames, its processes, steps and child animations, and its
// paths with their points; reading replaces the document's content, writing leaves it unchanged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace NS_SimulationAnimation
{
    internal static class SAFile
    {
        /// <summary>
        /// Writes the document, or only the process onlyProcess with the actions of its steps.
        /// </summary>
        internal static bool WriteFile(SAManagerData document, ProcessManagerData onlyProcess, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            try
            {
                Write(document, onlyProcess).Save(filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static XDocument Write(SAManagerData document, ProcessManagerData onlyProcess)
        {
            List<ProcessManagerData> processes = onlyProcess == null ? document.m_stepManager.m_processManagers : new List<ProcessManagerData> { onlyProcess };
            List<BehaviorActionData> actions = document.m_actions;
            if (onlyProcess != null)
            {
                actions = onlyProcess.SelfAndDescendants().SelectMany(p => p.m_processes).Where(s => s.m_action != null).Select(s => s.m_action).ToList();
            }
            XElement root = new XElement("SimulationAnimation", new XAttribute("Name", onlyProcess == null ? document.m_name.Value : onlyProcess.m_name.Value));
            foreach (BehaviorActionData action in actions)
            {
                XElement xAction = new XElement("BehaviorAction", new XAttribute("ID", action.m_id), new XAttribute("CurrentTick", Text(action.m_currentTick)));
                foreach (AnimationData animation in action.m_animations)
                {
                    xAction.Add(WriteAnimation(animation, action.m_animations.IndexOf(animation.m_execute)));
                }
                root.Add(xAction);
            }
            foreach (ProcessManagerData process in processes)
            {
                root.Add(WriteProcess(process));
            }
            if (onlyProcess == null)
            {
                foreach (AniPathData path in document.m_pathManager.m_paths)
                {
                    root.Add(WritePath(path));
                }
            }
            return new XDocument(root);
        }

        private static XElement WriteAnimation(AnimationData animation, int iExecute)
        {
            XElement xAnimation = new XElement("Animation",
                new XAttribute("Name", animation.m_name.Value),
                new XAttribute("Target", animation.m_target.m_path.Value),
                new XAttribute("Expanded", animation.m_bExpanded),
                new XAttribute("Collision", animation.m_bCollision),
                new XAttribute("TimeLocked", animation.m_locked[0]),
                new XAttribute("StepLocked", animation.m_locked[1]),
                new XAttribute("TimeLoop", animation.m_loop[0]),
                new XAttribute("StepLoop", animation.m_loop[1]));
            if (animation.m_bPath)
            {
                xAnimation.Add(new XAttribute("Path", animation.m_pathID),
                    new XAttribute("Reverse", animation.m_reverse),
                    new XAttribute("Span", animation.m_span),
                    new XAttribute("Offset", animation.m_offset),
                    new XAttribute("Up", Text(new[] { animation.m_up.x, animation.m_up.y, animation.m_up.z })));
            }
            if (iExecute >= 0)
            {
                xAnimation.Add(new XAttribute("Execute", iExecute));
            }
            foreach (KeyValuePair<int, float[]> frame in animation.m_keyFrames)
            {
                xAnimation.Add(new XElement("KeyFrame", new XAttribute("Tick", frame.Key), new XAttribute("Value", Text(frame.Value))));
            }
            return xAnimation;
        }

        private static XElement WriteProcess(ProcessManagerData process)
        {
            ChildAnimationData child = process as ChildAnimationData;
            XElement xProcess = new XElement(child == null ? "ProcessManager" : "ChildAnimation",
                new XAttribute("ID", process.m_id), new XAttribute("Name", process.m_name.Value));
            if (child != null)
            {
                xProcess.Add(new XAttribute("SAFile", child.m_saFileName.Value), new XAttribute("PlcPath", child.m_plcPath.Value));
            }
            foreach (ProcessData step in process.m_processes)
            {
                XElement xStep = new XElement("Process", new XAttribute("ID", step.m_id), new XAttribute("Name", step.m_name.Value), new XAttribute("Description", step.m_desc.Value));
                if (step.m_action != null)
                {
                    xStep.Add(new XAttribute("BehaviorAction", step.m_action.m_id));
                }
                xProcess.Add(xStep);
            }
            foreach (ProcessManagerData childProcess in process.m_children)
            {
                xProcess.Add(WriteProcess(childProcess));
            }
            return xProcess;
        }

        private static unsafe XElement WritePath(AniPathData path)
        {
            XElement xPath = new XElement("Path", new XAttribute("ID", path.m_id), new XAttribute("Name", path.m_name.Value),
                new XAttribute("RefLineID", path.m_refLineID), new XAttribute("LineType", path.m_lineType));
            foreach (IntPtr pPoint in path.m_points)
            {
                xPath.Add(WritePoint("Point", (AniPoint*)pPoint));
            }
            foreach (IntPtr pPoint in path.m_knotPoints)
            {
                xPath.Add(WritePoint("KnotPoint", (AniPoint*)pPoint));
            }
            return xPath;
        }

        private static unsafe XElement WritePoint(string name, AniPoint* pPoint)
        {
            return new XElement(name, new XAttribute("X", Text(pPoint->x)), new XAttribute("Y", Text(pPoint->y)), new XAttribute("Z", Text(pPoint->z)));
        }

        /// <summary>
        /// Replaces the document's content with the file's. Text that is not an animation file
        /// leaves the document as it was and gives false; a damaged file leaves it empty. Child animations are read only when the
        /// document loads them on open.
        /// </summary>
        internal static bool Read(SAManagerData document, string text)
        {
            XElement root;
            try
            {
                root = XDocument.Parse(text).Root;
            }
            catch (Exception)
            {
                return false;
            }
            if (root == null || root.Name != "SimulationAnimation")
            {
                return false;
            }
            document.ClearContent();
            try
            {
                ReadContent(document, root);
            }
            catch (Exception)
            {
                document.ClearContent();
                return false;
            }
            return true;
        }

        private static void ReadContent(SAManagerData document, XElement root)
        {
            document.m_name.Value = (string)root.Attribute("Name") ?? "";
            foreach (XElement xAction in root.Elements("BehaviorAction"))
            {
                BehaviorActionData action = new BehaviorActionData();
                action.m_id = (int)xAction.Attribute("ID");
                action.m_currentTick = Float((string)xAction.Attribute("CurrentTick") ?? "0");
                List<int> executes = new List<int>();
                foreach (XElement xAnimation in xAction.Elements("Animation"))
                {
                    action.Add(ReadAnimation(xAnimation));
                    executes.Add((int?)xAnimation.Attribute("Execute") ?? -1);
                }
                for (int i = 0; i < executes.Count; i++)
                {
                    if (executes[i] >= 0 && executes[i] < action.m_animations.Count)
                    {
                        action.m_animations[i].m_execute = action.m_animations[executes[i]];
                    }
                }
                document.m_actions.Add(action);
            }
            foreach (XElement xProcess in root.Elements())
            {
                ProcessManagerData process = ReadProcess(document, xProcess, null);
                if (process != null)
                {
                    document.m_stepManager.m_processManagers.Add(process);
                }
            }
            foreach (XElement xPath in root.Elements("Path"))
            {
                document.m_pathManager.m_paths.Add(ReadPath(xPath));
            }
        }

        private static AnimationData ReadAnimation(XElement xAnimation)
        {
            AnimationData animation = new AnimationData();
            animation.m_name.Value = (string)xAnimation.Attribute("Name") ?? "";
            animation.m_target.m_path.Value = (string)xAnimation.Attribute("Target") ?? "";
            animation.m_bExpanded = (bool?)xAnimation.Attribute("Expanded") ?? false;
            animation.m_bCollision = (bool?)xAnimation.Attribute("Collision") ?? false;
            animation.m_locked[0] = (bool?)xAnimation.Attribute("TimeLocked") ?? false;
            animation.m_locked[1] = (bool?)xAnimation.Attribute("StepLocked") ?? false;
            animation.m_loop[0] = (int?)xAnimation.Attribute("TimeLoop") ?? 0;
            animation.m_loop[1] = (int?)xAnimation.Attribute("StepLoop") ?? 0;
            if (xAnimation.Attribute("Path") != null)
            {
                animation.m_bPath = true;
                animation.m_pathID = (int)xAnimation.Attribute("Path");
                animation.m_reverse = (int?)xAnimation.Attribute("Reverse") ?? 0;
                animation.m_span = (int?)xAnimation.Attribute("Span") ?? 0;
                animation.m_offset = (int?)xAnimation.Attribute("Offset") ?? 0;
                float[] up = Floats((string)xAnimation.Attribute("Up") ?? "0 0 0");
                animation.m_up = new AniPoint(up[0], up[1], up[2]);
            }
            foreach (XElement xFrame in xAnimation.Elements("KeyFrame"))
            {
                animation.m_keyFrames[(int)xFrame.Attribute("Tick")] = Floats((string)xFrame.Attribute("Value") ?? "");
            }
            return animation;
        }

        private static ProcessManagerData ReadProcess(SAManagerData document, XElement xProcess, ProcessManagerData parent)
        {
            ProcessManagerData process;
            if (xProcess.Name == "ProcessManager")
            {
                process = new ProcessManagerData();
            }
            else if (xProcess.Name == "ChildAnimation" && document.m_bLoadChildren)
            {
                ChildAnimationData child = new ChildAnimationData();
                child.m_saFileName.Value = (string)xProcess.Attribute("SAFile") ?? "";
                child.m_plcPath.Value = (string)xProcess.Attribute("PlcPath") ?? "";
                process = child;
            }
            else
            {
                return null;
            }
            process.m_owner = document.m_stepManager;
            process.m_parent = parent;
            process.m_id = (int)xProcess.Attribute("ID");
            process.m_name.Value = (string)xProcess.Attribute("Name") ?? "";
            foreach (XElement xStep in xProcess.Elements("Process"))
            {
                ProcessData step = new ProcessData();
                step.m_manager = process;
                step.m_id = (int)xStep.Attribute("ID");
                step.m_name.Value = (string)xStep.Attribute("Name") ?? "";
                step.m_desc.Value = (string)xStep.Attribute("Description") ?? "";
                int? iAction = (int?)xStep.Attribute("BehaviorAction");
                step.m_action = document.m_actions.FirstOrDefault(a => a.m_id == iAction);
                process.m_processes.Add(step);
            }
            foreach (XElement xChild in xProcess.Elements())
            {
                ProcessManagerData child = ReadProcess(document, xChild, process);
                if (child != null)
                {
                    process.m_children.Add(child);
                }
            }
            return process;
        }

        private static AniPathData ReadPath(XElement xPath)
        {
            AniPathData path = new AniPathData();
            path.m_id = (int?)xPath.Attribute("ID") ?? 0;
            path.m_name.Value = (string)xPath.Attribute("Name") ?? "";
            path.m_refLineID = (int?)xPath.Attribute("RefLineID") ?? 0;
            path.m_lineType = (int?)xPath.Attribute("LineType") ?? 0;
            foreach (XElement xPoint in xPath.Elements("Point"))
            {
                path.m_points.Add(ReadPoint(xPoint));
            }
            foreach (XElement xPoint in xPath.Elements("KnotPoint"))
            {
                path.m_knotPoints.Add(ReadPoint(xPoint));
            }
            return path;
        }

        private static IntPtr ReadPoint(XElement xPoint)
        {
            return AniPathData.NewPoint(Float((string)xPoint.Attribute("X")), Float((string)xPoint.Attribute("Y")), Float((string)xPoint.Attribute("Z")));
        }

        private static string Text(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Text(float[] values)
        {
            return string.Join(" ", values.Select(Text));
        }

        private static float Float(string text)
        {
            return float.Parse(text ?? "0", CultureInfo.InvariantCulture);
        }

        private static float[] Floats(string text)
        {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Float).ToArray();
        }
    }
}
