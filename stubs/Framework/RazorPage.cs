// Stands in for the host's view base and its shapes.
using System.Dynamic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace OrchardCore.DisplayManagement.Razor;

public abstract class RazorPage<TModel> : Microsoft.AspNetCore.Mvc.Razor.RazorPage<TModel>
{
    public dynamic New { get; } = new ShapeFactory();

    public Task<IHtmlContent> DisplayAsync(object shape)
    {
        var html = (IHtmlHelper)Context.RequestServices.GetService(typeof(IHtmlHelper));
        ((IViewContextAware)html).Contextualize(ViewContext);

        // This stub renders only the partial view named after the shape's type. Orchard Core's
        // display pipeline also applies shape alternates and wrappers.
        return html.PartialAsync(shape is Shape named ? named.Type : shape.GetType().Name, shape);
    }
}

public sealed class ShapeFactory : DynamicObject
{
    public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
    {
        result = Task.FromResult<object>(new Shape(binder.Name, binder.CallInfo.ArgumentNames.Zip(args).ToDictionary()));
        return true;
    }
}

public sealed class Shape(string type, Dictionary<string, object> properties) : DynamicObject
{
    public string Type => type;

    public override bool TryGetMember(GetMemberBinder binder, out object result)
    {
        result = properties.GetValueOrDefault(binder.Name);
        return true;
    }
}
