/*
 * Holds the notepad's root maps grouped as an outer list of inner lists, plus the review flag,
 * both set together by Init for the view to render.
 */
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System.Collections.Generic;

namespace Comet.Application.Assured
{
    public class AuditNotepadViewModel : ViewModelBase
    {
        #region Constructor

        public AuditNotepadViewModel()
        {
        }
        #endregion

        #region Properties

        public List<List<NotepadRootMapModel>> RootmapCategories
        {
            get => rootmapCategories;
            set => SetValue(ref rootmapCategories, value);
        }
        private List<List<NotepadRootMapModel>> rootmapCategories;

        public bool IsReview
        {
            get => isReview;
            set => SetValue(ref isReview, value);
        }
        private bool isReview;

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the caller's lists as given, without copying, so later changes to them show
        /// through RootmapCategories.
        /// </summary>
        public void Init(List<List<NotepadRootMapModel>> rootmapCategories, bool isReview)
        {
            RootmapCategories = rootmapCategories;
            IsReview = isReview;
        }
        #endregion
    }
}
