/*
 * Receives a question UI service and a finding UI service in its constructor and stores them in
 * fields. Its only method, Init, returns at once without touching either field.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AuditSectionUiService : IAuditSectionUiService, IUiService
{
  private readonly IQuestionUiService questionUiService;
  private readonly IFindingUiService findingUiService;

  public AuditSectionUiService(IQuestionUiService questionUiService, IFindingUiService findingUiService)
  {
    this.questionUiService = questionUiService;
    this.findingUiService = findingUiService;
  }

  public void Init()
  {
    // Returns at once without changing any state.
    return;
  }

}
