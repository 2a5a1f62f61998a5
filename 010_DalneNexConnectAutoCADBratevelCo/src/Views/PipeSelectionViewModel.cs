/*
 * Holds the pipe dialog's choices for data binding and raises PropertyChanged whenever a property
 * is set. Setting a series also selects that series' first size, so the selected size follows the
 * chosen series.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BelviLix.Plugins.MagiCOM;

namespace DalneNex.Connect.AutoCAD.Bratevel.Views
{
    /// <summary>
    /// The choices of the pipe dialog: the project's pipe series and one of its sizes, the centre height of the two
    /// pipes and their distance (mm, as typed).
    /// </summary>
    public class PipeSelectionViewModel : INotifyPropertyChanged
    {
        private MagiProjPipeSerie selectedPipeSeries;
        private MagiProjPipeSerieSize selectedPipeSeriesSize;
        /// <summary>
        /// The centre height and the distance are kept as the text typed, starting at "150" and
        /// "80"; nothing here parses them.
        /// </summary>
        private string pipesCenterHeightLevel = "150";
        private string pipesDistance = "80";

        public PipeSelectionViewModel(string title, List<MagiProjPipeSerie> pipeSeries)
        {
            Title = title;
            // A null list becomes an empty one, so FirstOrDefault gives null instead of throwing,
            // and both the series and its size start as null.
            PipeSeries = pipeSeries ?? new List<MagiProjPipeSerie>();
            SelectedPipeSeries = PipeSeries.FirstOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; }

        public List<MagiProjPipeSerie> PipeSeries { get; }

        public MagiProjPipeSerie SelectedPipeSeries
        {
            get => selectedPipeSeries;
            set
            {
                selectedPipeSeries = value;
                // The series change is announced before the size is reset, so listeners see the
                // new series first; a null series sets the size to null.
                OnPropertyChanged();
                SelectedPipeSeriesSize = value?.Sizes.FirstOrDefault();
            }
        }

        public MagiProjPipeSerieSize SelectedPipeSeriesSize
        {
            get => selectedPipeSeriesSize;
            set { selectedPipeSeriesSize = value; OnPropertyChanged(); }
        }

        public string PipesCenterHeightLevel
        {
            get => pipesCenterHeightLevel;
            set { pipesCenterHeightLevel = value; OnPropertyChanged(); }
        }

        public string PipesDistance
        {
            get => pipesDistance;
            set { pipesDistance = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name; for example, the PipesDistance
        /// setter raises the event with "PipesDistance".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
