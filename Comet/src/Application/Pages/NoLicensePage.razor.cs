/*
 * Tells the user they lack access to a module, naming the module passed in through the Module
 * parameter. The component declares no route, so a parent must render it and set Module.
 */
using Comet.Common.Enums;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.Pages;

[Layout(typeof(MainLayout))]
public class NoLicensePage : ComponentBase
{
  [Parameter]
  public CometModuleEnum.Module Module { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
      builder.AddMarkupContent(0, "<h3>You do not have access to this module</h3>\r\n\r\n");
      builder.OpenElement(1, "p");
      builder.AddContent(2, "You do not have access to the ");
      builder.OpenElement(3, "strong");
      // AddContent with an object writes its ToString(), so the enum member's name appears in
      // bold.
      builder.AddContent(4, Module);
      builder.CloseElement();
      builder.AddContent(5, " module. Please contact the COMET team to discuss its features and the benefits to your organisation. You can use the waffle iron/module selector in the top left of the screen to get back to a module that you have enabled.");
      builder.CloseElement();
  }
}
