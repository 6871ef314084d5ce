/*
 * Exposes the repeat count and the gap setting of the currently selected exercise shapes, whose
 * extension style may be ExerciseExtStyle or ExerciseQExtStyle. Each getter folds the selection
 * into one shared value, or into a sentinel when the shapes disagree. Each setter writes into
 * every matching style and then calls ShapesEditParams.PrepareEditorVM.AddAction once.
 * RaiseProperty makes bindings re-read both getters against the current selection.
 */
namespace DalviTra
{
	public class ExerciseEditorVM:EditorInstance<ExerciseEditorVM>
	{
	    public ExerciseEditorVM()
	    {
	        instance = this;
	        RegisterPage(this);
	    }
        public int Times
        {
            get
            {
                // An empty selection returns 0, and a shape with neither style counts as 0.
                int times = 0;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    IShapeBaseVM vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    int shapeTimes = 0;
                    if (vm.Shape.extensionStyle is ExerciseExtStyle)
                    {
                        shapeTimes = (vm.Shape.extensionStyle as ExerciseExtStyle).Times;
                    }
                    else if (vm.Shape.extensionStyle is ExerciseQExtStyle)
                    {
                        shapeTimes = (vm.Shape.extensionStyle as ExerciseQExtStyle).Times;
                    }

                    // The first shape seeds the shared value. Example: Times of 2, 2, 3 stays 2
                    // for the second shape, then 3 differs, so the result is 0 and the loop stops.
                    if (i == 0)
                    {
                        times = shapeTimes;
                    }

                    if (times != shapeTimes)
                    {
                        times = 0;
                        break;
                    }
                }

                return times;
            }
            set
            {
                // Values below 1 write nothing and call AddAction not at all. The change
                // notification below still fires, so the bound control re-reads and shows the
                // unchanged value.
                if (value >= 1)
                {
                    foreach (var vm in SelectShapeVMManager.CurrentSelectShapeVMs)
                    {
                        if (vm.Shape.extensionStyle is ExerciseExtStyle)
                        {
                            (vm.Shape.extensionStyle as ExerciseExtStyle).Times = value;
                        }
                        else if (vm.Shape.extensionStyle is ExerciseQExtStyle)
                        {
                            (vm.Shape.extensionStyle as ExerciseQExtStyle).Times = value;
                        }
                    }
                    // Runs once after all shapes are updated, not once per shape.
                    ShapesEditParams.PrepareEditorVM.AddAction();
                }
                this.RaisePropertyChanged(nameof(this.Times));
            }
        }

        public int Space
        {
            get
            {
                // Uses -1 for an empty or mixed selection because the setter accepts 0 as a real
                // gap value.
                int space = -1;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    IShapeBaseVM vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    int shapeSpace = 0;
                    if (vm.Shape.extensionStyle is ExerciseExtStyle)
                    {
                        // The SentenceSpace value is compared as an int so that both style types
                        // can be matched and returned through one int property.
                        shapeSpace = (int)(vm.Shape.extensionStyle as ExerciseExtStyle).Space;
                    }
                    else if (vm.Shape.extensionStyle is ExerciseQExtStyle)
                    {
                        shapeSpace = (int)(vm.Shape.extensionStyle as ExerciseQExtStyle).Space;
                    }

                    if (i == 0)
                    {
                        space = shapeSpace;
                    }

                    if (space != shapeSpace)
                    {
                        space = -1;
                        break;
                    }
                }

                return space;
            }
            set
            {
                // Negative input, including the -1 the getter reports for a mixed selection, is
                // never written back.
                if (value >= 0)
                {
                    foreach (var vm in SelectShapeVMManager.CurrentSelectShapeVMs)
                    {
                        if (vm.Shape.extensionStyle is ExerciseExtStyle)
                        {
                            (vm.Shape.extensionStyle as ExerciseExtStyle).Space = (SentenceSpace)value;
                        }
                        else if (vm.Shape.extensionStyle is ExerciseQExtStyle)
                        {
                            (vm.Shape.extensionStyle as ExerciseQExtStyle).Space = (SentenceSpace)value;
                        }

                    }
                    ShapesEditParams.PrepareEditorVM.AddAction();
                }
                this.RaisePropertyChanged(nameof(this.Space));
            }
        }

        public override void RaiseProperty()
        {
            RaisePropertyChanged(nameof(Times));
            RaisePropertyChanged(nameof(Space));
        }
	}
}
