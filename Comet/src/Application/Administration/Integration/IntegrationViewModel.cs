/*
 * Gives the integration admin page its paged run list, its field lookups and its repeat action by
 * passing requests to the integration UI service, and turns each run's raw log into display HTML.
 * A row's HTML is built the first time the row is expanded and then kept in LogHtml. RepeatRun
 * rebuilds that cached HTML only if it already exists. The formatter turns line breaks and tabs
 * into markup. If the log holds spans, it parses them as XML and rewrites each span by its
 * data-type into local time text, a link or highlighted error text.
 */
using Comet.Common.Constants;
using Comet.Common.Extensions;
using Comet.Common.Helpers;
using Comet.Model.Models.Integration;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace Comet.Application.Administration.Integration
{
    public class IntegrationViewModel : ViewModelBase
    {
        private readonly ISystemClock clock;
        private readonly IIntegrationUiService integrationUiService;

        public IntegrationViewModel(ISystemClock clock, IIntegrationUiService integrationUiService)
        {
            this.clock = clock;
            this.integrationUiService = integrationUiService;
        }

        public Task<Model.Models.Paging.PagedModel<IntegrationRunModel>> GetPagedResult(Model.Models.Paging.PagedRequestModel request)
        {
            return this.integrationUiService.GetIntegrationRuns(request);
        }

        public Task<List<IntegrationRunModel>> GetFields(Model.Models.Paging.FieldRequestModel request)
        {
            return this.integrationUiService.GetIntegrationRunFields(request);
        }

        public Task InitAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The repeat request is awaited before anything is reformatted. Rows that were never
        /// expanded keep a null LogHtml, so RowExpanded still formats them later.
        /// </summary>
        public async Task RepeatRun(IntegrationRunModel model)
        {
            // post to server
            await this.integrationUiService.RepeatIntegrationRun(model.IntegrationRunId);

            if (model.LogHtml != null)
            {
                model.LogHtml = model.Log is null ? string.Empty : this.FormatLogHtml(model.Log);
            }
        }

        /// <summary>
        /// The repeat button shows only when the row allows it and its status is exactly one of
        /// three codes. The match is ordinal and case-sensitive, so "ok" hides the button.
        /// </summary>
        public bool IsRepeatVisible(IntegrationRunModel row)
        {
            return row.AllowRepeatRun && (row.Status == "OK" || row.Status == "CAN" || row.Status == "ERR");
        }

        public void RowExpanded(IntegrationRunModel row)
        {
            // ??= formats each row at most once. A null Log caches an empty string, so later
            // expansions skip formatting too.
            row.LogHtml ??= row.Log is null ? string.Empty : FormatLogHtml(row.Log);
        }

        private string FormatLogHtml(string log)
        {
            // "\r\n" must be replaced before "\n". Otherwise each Windows line break would leave a
            // stray "\r" in front of its tag. For example, "a\r\nb\tc" becomes "a<br />b" followed
            // by four &#160; entities and then "c".
            var formatted = log
                .Replace("\r\n", "<br />")
                .Replace("\n", "<br />")
                .Replace("\t", "&#160;&#160;&#160;&#160;");

            // return basic string-formatted text if that's all we have
            if (!formatted.Contains("<span"))
            {
                // The check is ordinal and case-sensitive. Text without "<span" is returned
                // without any XML parsing.
                return formatted;
            }

            // otherwise, some markup needs parsing
            try
            {
                var doc = new XmlDocument();
                // Wrapping in a single root lets fragments with several top-level nodes or loose
                // text parse. Input that is not well-formed XML throws here and lands in the catch
                // below.
                doc.LoadXml("<html>" + formatted + "</html>");

                // ToList takes a snapshot of the matches first, so replacing nodes inside the loop
                // doesn't disturb the enumeration. Spans with any other data-type value stay as
                // they are.
                foreach (XmlNode node in doc.SelectNodes("//span[@data-type]").Cast<XmlNode>().ToList())
                {
                    var type = node.Attributes["data-type"].Value;
                    if (type == "datetime")
                    {
                        // "R" is the RFC 1123 pattern. Text that doesn't parse leaves the span
                        // unchanged.
                        if (DateTime.TryParseExact(node.InnerText, "R", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        {
                            var replacement = doc.CreateTextNode(this.clock.ToLocalTime(date).ToString(FormatConstants.ExactDateTimeFormat));
                            node.ParentNode.ReplaceChild(replacement, node);
                        }
                    }
                    else if (type == "investigation")
                    {
                        // A missing data-id gives null, and TryParse then returns false. In that
                        // case, or with any non-GUID value, the span stays as it is.
                        if (Guid.TryParse(node.Attributes["data-id"]?.Value, out var id))
                        {
                            var anchor = doc.CreateElement("a");

                            var href = doc.CreateAttribute("href");
                            // Only the exact value C60 picks the discover-and-analyse route. Any
                            // other value, or no value, links to sid-grid.
                            href.Value = node.Attributes["data-format"]?.Value == "C60"
                                                            ? $"/discover-and-analyse/{id}"
                                                            : $"/sid-grid/{id}";

                            var target = doc.CreateAttribute("target");
                            target.Value = "_blank";

                            anchor.Attributes.Append(href);
                            anchor.Attributes.Append(target);
                            // InnerText keeps only the span's text, so any nested markup is
                            // dropped from the link.
                            anchor.InnerText = node.InnerText;

                            node.ParentNode.ReplaceChild(anchor, node);
                        }
                    }
                    else if (type == "error")
                    {
                        var replacement = doc.CreateElement("b");
                        var className = doc.CreateAttribute("class");
                        className.Value = "text-danger";
                        replacement.Attributes.Append(className);
                        // InnerXml carries nested markup over, unlike the link case above.
                        replacement.InnerXml = node.InnerXml;
                        node.ParentNode.ReplaceChild(replacement, node);
                    }
                }

                // Taking the root's InnerXml strips the wrapper element added before parsing.
                return doc.DocumentElement.InnerXml;
            }
            catch (Exception ex)
            {
                // Any parse or rewrite failure is turned into a message instead of an exception,
                // so the row still renders.
                return "Error parsing log content. " + ex.GetAllMessages(false, false);
            }
        }
    }
}
