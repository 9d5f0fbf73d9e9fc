// Stands in for CommunityToolkit.Maui.Markup: fluent Bind extensions that set a MAUI Binding on a property.
using System.Linq.Expressions;
using System.Reflection;

namespace CommunityToolkit.Maui.Markup;

public static class BindingExtensions
{
    /// <summary>
    /// Binds <paramref name="targetProperty"/> to the member chain read by <paramref name="getter"/>
    /// (e.g. <c>x =&gt; x.Extract.Value</c> becomes the path "Extract.Value") on the binding context,
    /// or on <paramref name="source"/> when one is given. A path binding writes back through the same
    /// member chain, which is what <paramref name="setter"/> describes; the setter must therefore
    /// assign the member the getter reads.
    /// </summary>
    public static TBindable Bind<TBindable, TBindingContext, TSource>(
        this TBindable bindable,
        BindableProperty targetProperty,
        Expression<Func<TBindingContext, TSource>> getter,
        Action<TBindingContext, TSource> setter = null,
        BindingMode mode = BindingMode.Default,
        string stringFormat = null,
        TBindingContext source = default)
        where TBindable : BindableObject
        where TBindingContext : class
    {
        ArgumentNullException.ThrowIfNull(bindable);
        ArgumentNullException.ThrowIfNull(targetProperty);
        ArgumentNullException.ThrowIfNull(getter);

        var path = PathOf(getter);
        bindable.SetBinding(targetProperty, new Binding(path, mode, stringFormat: stringFormat, source: source));
        return bindable;
    }

    /// <summary>Binds <paramref name="targetProperty"/> to <paramref name="path"/> with the given binding options.</summary>
    public static TBindable Bind<TBindable>(
        this TBindable bindable,
        BindableProperty targetProperty,
        string path = ".",
        BindingMode mode = BindingMode.Default,
        IValueConverter converter = null,
        object converterParameter = null,
        string stringFormat = null,
        object source = null,
        object targetNullValue = null,
        object fallbackValue = null)
        where TBindable : BindableObject
    {
        ArgumentNullException.ThrowIfNull(bindable);
        ArgumentNullException.ThrowIfNull(targetProperty);

        var binding = new Binding(path, mode, converter, converterParameter, stringFormat, source)
        {
            TargetNullValue = targetNullValue,
            FallbackValue = fallbackValue,
        };
        bindable.SetBinding(targetProperty, binding);
        return bindable;
    }

    /// <summary>Turns <c>x =&gt; x.A.B</c> into "A.B" (and <c>x =&gt; x</c> into ".").</summary>
    static string PathOf(LambdaExpression getter)
    {
        var names = new List<string>();
        var expression = getter.Body;
        while (true)
        {
            while (expression is UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } convert)
                expression = convert.Operand;

            if (expression is MemberExpression { Member: PropertyInfo or FieldInfo } member)
            {
                names.Add(member.Member.Name);
                expression = member.Expression;
                continue;
            }
            if (expression is ParameterExpression)
                break;
            throw new ArgumentException($"Only a chain of properties read from the lambda's parameter can be bound, not '{getter.Body}'.", nameof(getter));
        }
        names.Reverse();
        return names.Count == 0 ? "." : string.Join('.', names);
    }
}
