/*
 * Answer to whether an audit template is in use, with a list of audit templates returned beside
 * the flag.
 */
using Comet.Model.AuditTemplate;
using System.Collections.Generic;

namespace Comet.Model.Models.AuditTemplate
{
    public class CheckTemplateInUseModel
    {
        public bool InUse {  get; set; }
        public List<AuditTemplateModel> AuditTemplates { get; set; }
    }
}
