/*
 * Checks that PrepareEditorVM.AddAction pushes an undo step holding a copy of each selected shape,
 * taken at the time of the call, and that it records nothing when the selection is empty. The
 * shape is changed after AddAction, so the step still holding the old text and position shows the
 * copy is separate from the live shape.
 */
using DalviTra;
using Xunit;

namespace DalviTra.Tests
{
    public class UndoRecordTests
    {
        [Fact]
        public void AddAction_RecordsACopyOfTheSelectedFourLineShape()
        {
            var editor = ShapesEditParams.PrepareEditorVM;
            var vm = new FourLineShapeVM { Shape = Shape.BlankShape(ShapeType.FourLine) };
            vm.Shape.shapeStyle.SetRect(-150, -75, 300, 150);
            vm.Shape.text = "abc";
            // The selection is static and AddAction reads it, so it is set before the call.
            SelectShapeVMManager.Select(vm);

            var step = editor.AddAction(ActionType.UpdateSelected);
            vm.Shape.text = "xyz";
            vm.Shape.shapeStyle.X = 10;

            Assert.Same(step, editor.UndoActions.Peek());
            Assert.Equal(ActionType.UpdateSelected, step.Type);
            Assert.Same(vm, step.Shapes[0].Key);
            Assert.Equal("abc", step.Shapes[0].Value.text);
            Assert.Equal(-150, step.Shapes[0].Value.shapeStyle.X);
            Assert.Equal(ShapeType.FourLine, step.Shapes[0].Value.shapeType);
        }

        [Fact]
        public void AddAction_WithNothingSelected_RecordsNothing()
        {
            var editor = new PrepareEditorVM();
            // The static selection is emptied so that shapes selected in the other test do not
            // carry over.
            SelectShapeVMManager.CurrentSelectShapeVMs.Clear();

            Assert.Null(editor.AddAction());
            Assert.Empty(editor.UndoActions);
        }
    }
}
