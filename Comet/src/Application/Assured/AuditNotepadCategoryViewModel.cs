/*
 * Holds the root maps shown for one notepad category and whether the notepad is in review mode,
 * both set together by Init from the caller's data.
 */
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System.Collections.Generic;

namespace Comet.Application.Assured
{
    public class AuditNotepadCategoryViewModel : ViewModelBase
    {
        #region Constructor

        public AuditNotepadCategoryViewModel()
        {
        }
        #endregion

        #region Properties

        public List<NotepadRootMapModel> Rootmaps
        {
            get => rootmaps;
            // Passes raisePropertyChanged explicitly, while IsReview relies on the base class's
            // default for that argument.
            set => SetValue(ref rootmaps, value, raisePropertyChanged: true);
        }
        private List<NotepadRootMapModel> rootmaps;


        public bool IsReview
        {
            get => isReview;
            set => SetValue(ref isReview, value);
        }
        private bool isReview;

        #endregion

        #region Public Methods

        public void Init(List<NotepadRootMapModel> rootmaps, bool isReview)
        {
            Rootmaps = rootmaps;
            IsReview = isReview;
        }
        #endregion
    }
}
