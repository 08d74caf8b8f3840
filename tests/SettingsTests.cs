/*
 * Checks on one parent and child how CLIModelManager.SetTransform applies a matrix in parent space
 * versus world space.
 */
using M3DCLI;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The transform spaces SModelManager.SetTransform names, as CLIModelManager applies them.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void ParentSpaceIsThePlacementAndWorldSpaceTheWorldTransform()
        {
            CLIModelManager models = new CLIModelManager(new Viewer());
            SModel parent = models.CreateModel(), child = models.CreateModel();
            // MoveTo makes parent the child's parent, which is what makes the two spaces differ.
            models.MoveTo(child, parent);
            SyriNex.Matrix3x4 parentAt = new SyriNex.Matrix3x4(), at = new SyriNex.Matrix3x4();
            parentAt.SetTranslation(new SyriNex.Vector3(10, 0, 0));
            at.SetTranslation(new SyriNex.Vector3(2, 3, 0));
            parent.SetWorldTransform(parentAt);

            // SModelManager.SetTransform's default, and what SetPosition uses
            models.SetTransform(child, at, (int)TransformSpace.TS_PARENT);
            // With the parent at x 10, a parent-space translation of 2 puts the child at world x
            // 12.
            Assert.Equal(12, child.GetWorldPosition().m_x, 4);
            models.SetTransform(child, at, (int)TransformSpace.TS_WORLD);
            Assert.Equal(2, child.GetWorldPosition().m_x, 4);
            // In world space the same matrix puts the child at world x 2, so its placement
            // relative to the parent becomes 2 - 10 = -8.
            Assert.Equal(-8, child.GetPlcMatrix().Translation().m_x, 4);
        }
    }
}
