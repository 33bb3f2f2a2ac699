/*
 * Loads a company-info record through the injected UI service, copies its fields into an editable
 * update model, and sends that model back after form validation. InitAsync must run before
 * UpdateCompanyInfo, because InitAsync sets the record id and rebinds EditContext to the copied
 * model. The constructor only supplies an empty model and a context for it, so a form has
 * something to bind to before loading finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.Pages.Admin.CompanyInfo;
using Comet.Model;
using Comet.Model.CompanyInfo;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Notifications;
using Comet.Common;

namespace Comet.Application.Pages.Admin.CompanyInfo
{
    public class CompanyInfoViewModel : ViewModelBase
    {
        private readonly ICompanyInfoUiService companyInfoUiService;

        private CompanyInfoModel companyInfos;
        private CompanyInfoUpdateModel companyInfo;
        private EditContext editContext;
        private bool hasCompanyInfo;

        private Guid companyInfoId;

        /// <summary>
        /// Public attribute dictionary whose one entry maps rows to the string "4".
        /// </summary>
        public Dictionary<string, object> AdditionalAttributes = new()
        {
            ["rows"] = "4"
        };

        public CompanyInfoViewModel(
            ICompanyInfoUiService companyInfoUiService
        )
        {
            this.companyInfoUiService = companyInfoUiService;
            this.companyInfo = new CompanyInfoUpdateModel();
            this.EditContext = new EditContext(this.CompanyInfoUpdateModel);
        }


        public CompanyInfoModel CompanyInfo
        {
            get { return companyInfos; }
            set { SetValue(ref companyInfos, value); }
        }
        public CompanyInfoUpdateModel CompanyInfoUpdateModel
        {
            get { return companyInfo; }
            set { SetValue(ref companyInfo, value); }
        }
        public EditContext EditContext
        {
            get { return editContext; }
            set { SetValue(ref editContext, value); }
        }
        public bool HasCompanyInfo
        {
            get { return hasCompanyInfo; }
            set { SetValue(ref hasCompanyInfo, value, false); }
        }
        public Guid CompanyInfoId
        {
            get { return companyInfoId; }
            set { SetValue(ref companyInfoId, value, false); }
        }

        public async Task InitAsync()
        {

            this.CompanyInfo = await this.companyInfoUiService.LoadCompanyInfo();

            // A null result leaves HasCompanyInfo false, CompanyInfoId at Guid.Empty and the
            // update model unchanged, which at first is the empty one from the constructor.
            this.HasCompanyInfo = this.CompanyInfo != null;

            if (this.HasCompanyInfo)
            {
                this.CompanyInfoId = this.CompanyInfo.CompanyInfoId;
                this.CompanyInfoUpdateModel = new CompanyInfoUpdateModel()
                {
                    AdditionalInfo = this.CompanyInfo.AdditionalInfo,
                    ContactAddress = this.CompanyInfo.ContactAddress,
                    ContactCompany = this.CompanyInfo.ContactCompany,
                    ContactEmail = this.CompanyInfo.ContactEmail,
                    ContactIntro = this.CompanyInfo.ContactIntro,
                    ContactName = this.CompanyInfo.ContactName,
                    ContactNumber = this.CompanyInfo.ContactNumber,
                    ContactRole = this.CompanyInfo.ContactRole,
                    ContactWebsite = this.CompanyInfo.ContactWebsite,
                    SecondaryContactNumber = this.CompanyInfo.SecondaryContactNumber,
                };
            }
            // An EditContext is tied to one model instance, so it is rebuilt after the model may
            // have been replaced; otherwise validation would keep checking the previous object.
            this.EditContext = new EditContext(this.CompanyInfoUpdateModel);
        }

        public async Task UpdateCompanyInfo()
        {

            // Validate runs the context's validators on the current model, and nothing is sent
            // when it fails. If no record was loaded, the id passed is Guid.Empty.
            if (this.EditContext.Validate())
            {
                await this.companyInfoUiService.EditCompanyInfo(this.CompanyInfoId, this.CompanyInfoUpdateModel);

            }
        }
    }
}
