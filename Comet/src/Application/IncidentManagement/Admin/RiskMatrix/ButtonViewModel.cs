namespace Comet.Application.IncidentManagement.Admin.RiskMatrix
{
    /// <summary>
    /// A toolbar button of the risk matrix page: its click handler and whether it is disabled. With
    /// an isDisabled function the button asks it on every read; otherwise Disabled is set directly.
    /// </summary>
    public class ButtonViewModel
    {
        private readonly Func<Task> onClickAsync;
        private readonly Action onClick;
        private readonly Func<bool> isDisabled;
        private bool disabled;

        public ButtonViewModel(string text, Action onClick, Func<bool> isDisabled)
        {
            this.Text = text;
            this.onClick = onClick;
            this.isDisabled = isDisabled;
        }

        public ButtonViewModel(string text, Func<Task> onClickAsync, Func<bool> isDisabled)
        {
            this.Text = text;
            this.onClickAsync = onClickAsync;
            this.isDisabled = isDisabled;
        }

        public string Text { get; }

        public bool Disabled
        {
            get => this.isDisabled?.Invoke() ?? this.disabled;
            set => this.disabled = value;
        }

        public async Task Click()
        {
            if (this.onClickAsync != null)
            {
                await this.onClickAsync();
            }
            else
            {
                this.onClick?.Invoke();
            }
        }
    }
}
