// The phone's screen as text: the visible page's views, one a line, with their names and texts, and
// what the platform shows over it (alerts, loading dialog).
using System.Text;
using Map = Maui.GoogleMaps.Map;

namespace Welmerio.AndroidHost;

public static class Screen
{
    /// <summary>
    /// Views of the last text drawn, in order, with the list each item view belongs to.
    /// </summary>
    private static readonly Dictionary<CollectionView, (object? source, List<View> items)> itemViews = new();

    public static string Draw(Phone phone, List<Element> drawn)
    {
        var text = new StringBuilder();
        var page = phone.Visible;
        text.AppendLine($"== {page?.GetType().Name ?? "(sin página)"}");
        if (page is not null) Draw(page, 1, text, drawn);
        if (Acr.UserDialogs.UserDialogs.Instance.Loading is { } loading) text.AppendLine($"[cargando] {loading}");
        lock (phone.Alerts)
            foreach (var alert in phone.Alerts)
                text.AppendLine($"[alerta] {alert.Title}: {alert.Message} [{alert.Accept ?? ""}{(alert.Accept is null ? "" : "/")}{alert.Cancel}]");
        return text.ToString();
    }

    /// <summary>
    /// The views that a list shows for its items, built from its item template as the platform
    /// does, and kept while its items stay the same.
    /// </summary>
    public static List<View> Items(ItemsView list)
    {
        var items = list.ItemsSource?.Cast<object>().ToList() ?? [];
        if (list is CollectionView collection)
        {
            // Views are reused while the source object and the item count stay the same. An item
            // replaced in place therefore keeps its old view and binding, whereas a CollectionView
            // rebuilds that item on a Replace change.
            if (itemViews.TryGetValue(collection, out var known) && ReferenceEquals(known.source, list.ItemsSource) && known.items.Count == items.Count)
                return known.items;
            var views = items.Select(item => Build(list, item)).ToList();
            itemViews[collection] = (list.ItemsSource, views);
            return views;
        }
        return items.Select(item => Build(list, item)).ToList();
    }

    private static View Build(ItemsView list, object item)
    {
        var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
        var view = (View)template.CreateContent();
        view.BindingContext = item;
        view.Parent = list;
        return view;
    }

    private static void Draw(Element element, int depth, StringBuilder text, List<Element> drawn)
    {
        if (element is VisualElement { IsVisible: false }) return;
        var line = Describe(element);
        if (line is not null)
        {
            drawn.Add(element);
            text.Append(new string(' ', depth * 2)).AppendLine(line);
            depth++;
        }
        if (element is Map map)
        {
            foreach (var pin in map.Pins)
                text.Append(new string(' ', depth * 2)).AppendLine($"pin \"{pin.Label}\" ({pin.Position.Latitude:0.0000}, {pin.Position.Longitude:0.0000}) {pin.Icon?.Bundle ?? (pin.Icon?.View is null ? "" : "vista")}");
            return;
        }
        if (element is ItemsView list)
        {
            var items = Items(list);
            for (var i = 0; i < items.Count; i++)
            {
                var selected = list is SelectableItemsView s && (s.SelectedItem == items[i].BindingContext || s.SelectedItems?.Contains(items[i].BindingContext) == true);
                text.Append(new string(' ', depth * 2)).AppendLine($"item {i + 1}{(selected ? " (seleccionado)" : "")}");
                Draw(items[i], depth + 1, text, drawn);
            }
            return;
        }
        var children = ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().ToList();
        foreach (var child in children)
        {
            if (element is Grid && child is View view && Covered(view, children.OfType<View>())) continue;
            Draw(child, depth, text, drawn);
        }
    }

    /// <summary>
    /// A view under a panel of a higher ZIndex in the same cell of a grid is not seen.
    /// </summary>
    private static bool Covered(View view, IEnumerable<View> siblings) => siblings.Any(other =>
        other != view && other is Layout && other.IsVisible && other.ZIndex > view.ZIndex &&
        Grid.GetRow(other) == Grid.GetRow(view) && Grid.GetColumn(other) == Grid.GetColumn(view));

    private static string? Describe(Element element)
    {
        var name = string.IsNullOrEmpty(element.StyleId) ? "" : $"[{element.StyleId}]";
        if (name == "" && element is BindableObject view && SemanticProperties.GetDescription(view) is { Length: > 0 } description)
            name = $"[{description}]";
        return element switch
        {
            Label label => $"Label{name} \"{label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? [])}\"",
            Button button => $"Button{name} \"{button.Text}\"",
            ImageButton button => $"ImageButton{name} ({Source(button.Source)})",
            Image image => $"Image{name} ({Source(image.Source)}){(image.Opacity < 1 ? $" opacidad {image.Opacity:0.##}" : "")}",
            Entry entry => $"Entry{name} \"{entry.Text}\" ({entry.Placeholder})",
            Switch toggle => $"Switch{name} {(toggle.IsToggled ? "sí" : "no")}",
            ProgressBar bar => $"ProgressBar{name} {bar.Progress:0.##}",
            Map map => $"Map{name} cámara ({map.Camera.Target.Latitude:0.0000}, {map.Camera.Target.Longitude:0.0000}) zoom {map.Camera.Zoom:0.#} inclinación {map.Camera.Tilt:0} estilo {map.MapStyle?.JsonStyle.Length ?? 0} tráfico {(map.IsTrafficEnabled ? "sí" : "no")} anillos {map.Circles.Count}",
            ItemsView list => $"List{name} {Items(list).Count} elementos",
            Border { BackgroundColor: { } color } => $"Border{name} fondo {color.ToArgbHex()}",
            _ when name != "" => $"{element.GetType().Name}{name}",
            _ => null
        };
    }

    private static string Source(ImageSource? source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString() ?? "",
        null => "",
        _ => source.ToString()!
    };
}
