// Stand-in for the Android resource system: reads the app's Resources/ folder (values, layout, menu)
// through the app's own R class, builds view trees from layout XML and fills menus from menu XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public class AppResources
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly string _dir;
        private readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<int, string> _idNames = new Dictionary<int, string>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _colors = new Dictionary<string, string>();
        private readonly Dictionary<string, Type> _viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public AppResources(string resourceDir, Type resourceClass)
        {
            _dir = resourceDir;
            foreach (Type kind in resourceClass.GetNestedTypes())
            {
                var map = new Dictionary<string, int>();
                foreach (FieldInfo f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    map[f.Name] = (int)f.GetValue(null);
                }
                _ids[kind.Name] = map;
            }
            foreach (var pair in _ids["Id"])
            {
                _idNames[pair.Value] = pair.Key;
            }
            foreach (string file in Directory.GetFiles(Path.Combine(resourceDir, "values"), "*.xml"))
            {
                foreach (XElement e in XDocument.Load(file).Root.Elements())
                {
                    string name = (string)e.Attribute("name");
                    if (e.Name == "string")
                    {
                        _strings[name] = Unescape(e.Value);
                    }
                    else if (e.Name == "color")
                    {
                        _colors[name] = e.Value.Trim();
                    }
                }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Concat(new[] { resourceClass.Assembly }).Distinct())
            {
                foreach (Type t in SafeTypes(a).Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    _viewTypes[t.FullName.Replace('+', '.')] = t;
                    if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views")
                    {
                        _viewTypes[t.Name] = t;
                    }
                }
            }
        }

        public string IdName(int id)
        {
            return _idNames.TryGetValue(id, out string name) ? name : null;
        }

        public string DrawableName(int id)
        {
            return NameOf("Drawable", id) ?? id.ToString();
        }

        public string GetString(int id)
        {
            string name = NameOf("String", id);
            // An id with no string entry gives null here; Android's Resources.GetString throws
            // Resources.NotFoundException.
            return name != null && _strings.TryGetValue(name, out string text) ? text : null;
        }

        public int? GetColor(int id)
        {
            string name = NameOf("Color", id);
            return name != null && _colors.TryGetValue(name, out string value) ? ParseColor(value) : null;
        }

        public Drawable GetDrawable(int id)
        {
            // Any id, even one with no drawable behind it, gives a BitmapDrawable; Android throws
            // Resources.NotFoundException for an unknown id.
            return new BitmapDrawable { ResourceId = id };
        }

        // A layout of the framework (Android.Resource.Layout) is not the app's: null lets the widget build its plain row.
        public View Inflate(Context context, int layoutId, ViewGroup root)
        {
            if (NameOf("Layout", layoutId) == null)
            {
                return null;
            }
            XElement element = Load("layout", "Layout", layoutId);
            if (element.Name.LocalName == "merge")
            {
                AddChildren(context, element, root);
                return root;
            }
            // With a root, the view gets the root's layout params but is not added to it; on
            // Android, LayoutInflater.Inflate(resource, root) attaches the view and returns the
            // root.
            return Build(context, element, root);
        }

        public void InflateMenu(Context context, int menuId, IMenu menu)
        {
            int order = 0;
            foreach (XElement item in Load("menu", "Menu", menuId).Descendants("item"))
            {
                int itemId = Reference((string)item.Attribute(AndroidNs + "id")) ?? 0;
                IMenuItem added = menu.Add(0, itemId, order++, Text((string)item.Attribute(AndroidNs + "title")));
                if ((string)item.Attribute(AndroidNs + "visible") == "false")
                {
                    added.SetVisible(false);
                }
            }
        }

        private XElement Load(string folder, string kind, int id)
        {
            string name = NameOf(kind, id) ?? throw new InvalidOperationException("Resource ID #0x" + id.ToString("x") + " not found");
            return XDocument.Load(Path.Combine(_dir, folder, name + ".xml")).Root;
        }

        private View Build(Context context, XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                // Only android:id is taken from the include tag; Android also lets its
                // layout_width, layout_height and other layout_ attributes override those of the
                // included root.
                XElement included = Load("layout", "Layout", Reference((string)element.Attribute("layout")).Value);
                View includedView = Build(context, included, parent);
                int? includeId = Reference((string)element.Attribute(AndroidNs + "id"));
                if (includeId.HasValue)
                {
                    includedView.Id = includeId.Value;
                }
                return includedView;
            }
            var attrs = new XmlAttributeSet(element);
            if (!_viewTypes.TryGetValue(element.Name.LocalName, out Type type))
            {
                throw new InvalidOperationException("Error inflating class " + element.Name.LocalName);
            }
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            View view = withAttrs != null
                ? (View)withAttrs.Invoke(new object[] { context, attrs })
                : (View)Activator.CreateInstance(type, context);
            if (parent != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            }
            Apply(view, element);
            // Children of an AdapterView are skipped silently; Android's inflater adds them, and
            // AdapterView.AddView throws.
            if (view is ViewGroup group && !(view is AdapterView))
            {
                AddChildren(context, element, group);
            }
            return view;
        }

        private void AddChildren(Context context, XElement element, ViewGroup group)
        {
            foreach (XElement child in element.Elements())
            {
                View childView = Build(context, child, group);
                group.AddView(childView, childView.LayoutParameters);
            }
        }

        private void Apply(View view, XElement element)
        {
            foreach (XAttribute a in element.Attributes().Where(a => a.Name.Namespace == AndroidNs))
            {
                switch (a.Name.LocalName)
                {
                    case "id":
                        view.Id = Reference(a.Value) ?? View.NoId;
                        break;
                    case "text" when view is TextView textView:
                        textView.Text = Text(a.Value);
                        break;
                    case "hint" when view is TextView hintView:
                        hintView.Hint = Text(a.Value);
                        break;
                    case "checked" when view is CompoundButton button:
                        button.Checked = a.Value == "true";
                        break;
                    case "tag":
                        // Android reads android:tag as text, so "5" stays a string there; here a
                        // value that parses as an integer is stored as a number.
                        view.Tag = int.TryParse(a.Value, out int number) ? (Java.Lang.Object)number : (Java.Lang.Object)Text(a.Value);
                        break;
                    case "enabled":
                        view.Enabled = a.Value != "false";
                        break;
                    case "visibility":
                        view.Visibility = a.Value == "gone" ? ViewStates.Gone : a.Value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "orientation" when view is LinearLayout linear:
                        linear.Orientation = a.Value == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
                        break;
                }
            }
        }

        // "@+id/x", "@id/x", "@string/x", "@layout/x" → the R constant.
        private int? Reference(string value)
        {
            if (string.IsNullOrEmpty(value) || !value.StartsWith("@"))
            {
                return null;
            }
            string[] parts = value.TrimStart('@', '+').Split('/');
            string kind = char.ToUpperInvariant(parts[0][0]) + parts[0].Substring(1);
            return _ids.TryGetValue(kind, out var map) && map.TryGetValue(parts[1], out int id) ? id : (int?)null;
        }

        private string Text(string value)
        {
            if (value != null && value.StartsWith("@string/"))
            {
                return _strings.TryGetValue(value.Substring(8), out string text) ? text : value;
            }
            return Unescape(value);
        }

        private string NameOf(string kind, int id)
        {
            return _ids.TryGetValue(kind, out var map) ? map.FirstOrDefault(p => p.Value == id).Key : null;
        }

        private static string Unescape(string text)
        {
            return text?.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        private static int ParseColor(string value)
        {
            string hex = value.TrimStart('#');
            uint argb = Convert.ToUInt32(hex, 16);
            // A three-digit value such as #F00 gives 0xFF000F00 here, where Android expands it to
            // 0xFFFF0000; four-digit #ARGB values likewise get full alpha and are not expanded.
            return (int)(hex.Length <= 6 ? argb | 0xFF000000 : argb);
        }

        private static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            private readonly XAttribute[] _attributes;

            public XmlAttributeSet(XElement element)
            {
                _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
            }

            public int AttributeCount => _attributes.Length;

            public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

            public string GetAttributeValue(int index) => _attributes[index].Value;
        }
    }
}
