// Stands in for the host's tag helper that marks a field with a model error.
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace OrchardCore.Mvc.TagHelpers;

[HtmlTargetElement(Attributes = "asp-validation-class-for")]
public sealed class ValidationClassForTagHelper : TagHelper
{
    [HtmlAttributeName("asp-validation-class-for")]
    public ModelExpression For { get; set; }

    [ViewContext, HtmlAttributeNotBound]
    public ViewContext ViewContext { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        if (ViewContext.ModelState[For.Name]?.Errors.Count > 0)
        {
            output.AddClass("has-validation-error", HtmlEncoder.Default);
        }
    }
}
