/*
 * Builds the numbered list of training videos for the help table, and includes video 5 only when
 * the monitored settings turn human factors on. Init reads that setting, fills the list, then
 * marks it loaded. The loaded flag stops later fills from adding the entries a second time.
 */
using Comet.Common.Settings;
using Comet.Model.Video;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
namespace Comet.Shared.HelpCometVideos
{
    public class HelpCometVideosTableViewModel : ViewModelBase
    {
        private readonly IOptionsMonitor<CometSettings> cometSettings;
        private List<VideoModel>? cometVideos;
        private bool isHumanFactors;
        private bool cometVideosLoaded;
        public HelpCometVideosTableViewModel(IOptionsMonitor<CometSettings> cometSettings)
        {
            this.cometSettings = cometSettings;
            // The list starts empty rather than null, so PopulateVideoList can add to it directly.
            CometVideos = new List<VideoModel>();
        }
        public List<VideoModel>? CometVideos { get => cometVideos; set => SetValue(ref cometVideos, value, true); }
        public bool IsHumanFactors { get => isHumanFactors; set => SetValue(ref isHumanFactors, value); }
        public bool CometVideosLoaded { get => cometVideosLoaded; set => SetValue(ref cometVideosLoaded, value); }
        public void Init()
        {
            // The setting must be read first, because PopulateVideoList checks IsHumanFactors to
            // decide on video 5.
            IsHumanFactors = cometSettings.CurrentValue.HumanFactors;
            PopulateVideoList();
            // With the list the constructor creates this is true, so a second Init adds nothing.
            CometVideosLoaded = CometVideos != null;
        }
        public void PopulateVideoList()
        {
            if (!CometVideosLoaded)
            {
                // Adding to the list raises no PropertyChanged, because only the property setters
                // call SetValue.
                CometVideos.Add(new VideoModel { Number = 1, Details = "Overview", Link = "https://videos.example/training/1" });
                CometVideos.Add(new VideoModel { Number = 2, Details = "SID:Grid", Link = "https://videos.example/training/2" });
                CometVideos.Add(new VideoModel { Number = 3, Details = "Evaluations", Link = "https://videos.example/training/3" });
                CometVideos.Add(new VideoModel { Number = 4, Details = "COMET Factors", Link = "https://videos.example/training/4" });
                // With the setting off, the list holds seven entries numbered 1 to 4 and 6 to 8,
                // leaving a gap at 5.
                if (IsHumanFactors)
                {
                    CometVideos.Add(new VideoModel { Number = 5, Details = "Human Factors", Link = "https://videos.example/training/5" });
                }
                CometVideos.Add(new VideoModel { Number = 6, Details = "Root Maps", Link = "https://videos.example/training/6" });
                CometVideos.Add(new VideoModel { Number = 7, Details = "Preventive Actions", Link = "https://videos.example/training/7" });
                CometVideos.Add(new VideoModel { Number = 8, Details = "COMET Lite", Link = "https://videos.example/training/8" });
            }
        }
    }
}
