/*
 * Builds the declaration header of a generated class or interface, for C# ("cs") or for another
 * language such as TypeScript ("ts"). Setup must run before Generate, because it sets the
 * language, the "class " or "interface " keyword, the class name and the first base. Base classes
 * and interfaces go into two separate lists. AddBaseClass appends to them and SetBaseClass
 * replaces them. Generate then writes the namespace opener, any attribute lines, the declaration
 * line and the opening brace into the two caller-supplied lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    public class HeaderInfo
    {
        /// <summary>
        /// Type names are resolved through this generator in GetTypeName.
        /// </summary>
        protected BaseCodeGenerator _parent;

        protected string _namespaceString;
        public string NamespaceString
        {
            get { return _namespaceString; }
            // Writes are accepted for classes and interfaces alike, before or after Setup.
            set { _namespaceString = value; }
        }

        public string ClassName { get; set; }

        protected List<string> _baseClasses = new List<string>();
        protected List<string> _baseInterfaces = new List<string>();

        /// <summary>
        /// Only "cs" and "ts" are tested. Any other value takes the extends/implements branch for
        /// bases and the public/abstract branch for modifiers.
        /// </summary>
        protected string _language;
        protected bool _isInterfaceOnly = false;
        /// <summary>
        /// Holds a trailing space so it can be joined directly before ClassName.
        /// </summary>
        protected string _classType;

        public bool isPublic { get; set; } = true;

        public string BaseClassName { get; private set; }

        public bool isAbstract { get; set; } = false;

        protected readonly List<string> _classAttributeLines = new List<string>();
        public HeaderInfo(BaseCodeGenerator parent)
        {
            _parent = parent;
        }

        public void AddAttributeLine(string attributeLine)
        {
            _classAttributeLines.Add(attributeLine);
        }

        /// <summary>
        /// Setup appends the base type to the existing lists rather than replacing them. Calling
        /// SetBaseClass afterwards is how to replace it.
        /// </summary>
        public void Setup(Type classType, string language, bool interfaceOnly)
        {
            _language = language;
            _isInterfaceOnly = interfaceOnly;
            _classType = (interfaceOnly) ? "interface " : "class ";
            ClassName = GetTypeName(classType, language);
            // An interface-only header adds an "I" prefix, so a resolved name "Widget" becomes
            // "IWidget".
            if (interfaceOnly)
                ClassName = "I" + ClassName;

            BaseClassName = GetTypeName(classType.BaseType, language);
            // When the resolved base name is "any", the reflected base type name with "Api"
            // removed is used instead. For example, a base named "UserApi" becomes "User".
            if (BaseClassName == "any")
                BaseClassName = classType.BaseType.Name.Replace("Api", "");
            AddBaseClass(BaseClassName, classType.BaseType.IsInterface);
        }

        /// <summary>
        /// Both lists are emptied first, so a null or empty baseClass leaves the header with no
        /// bases at all.
        /// </summary>
        public void SetBaseClass(string baseClass, bool isInterface)
        {
            _baseInterfaces.Clear();
            _baseClasses.Clear();
            if (!string.IsNullOrEmpty(baseClass))
                AddBaseClass(baseClass, isInterface);
        }

        public void AddBaseClass(string baseClass, bool isInterface)
        {
            if (isInterface)
                _baseInterfaces.Add(baseClass);
            else
                _baseClasses.Add(baseClass);
        }

        public void Generate(List<string> fileHeaderLines, List<string> classHeaderLines)
        {
            // Passing null for fileHeaderLines skips the namespace. This method adds only the
            // opening namespace brace.
            if (_language == "cs" && fileHeaderLines != null)
            {
                fileHeaderLines.Add("namespace " + NamespaceString);
                fileHeaderLines.Add("{");
            }
            string baseStringDef = "";
            if ((_baseInterfaces.Count + _baseClasses.Count) > 0)
            {
                if (_language == "cs")
                {
                    // C# puts classes before interfaces in one colon list and trims the trailing
                    // comma. A base "Base" and an interface "IFoo" give " : Base, IFoo".
                    StringBuilder goodBase = new StringBuilder(baseStringDef);
                    goodBase.Append(" :");
                    _baseClasses.ForEach(x => goodBase.Append($" {x},"));
                    _baseInterfaces.ForEach(x => goodBase.Append($" {x},"));
                    baseStringDef = goodBase.ToString().TrimEnd(',');
                }
                else
                {

                    // Other languages put classes after " extends". Interfaces go after "
                    // implements" for a class and after " extends" for an interface-only header,
                    // so a class gives " extends Base implements IFoo".
                    if (_baseClasses.Count > 0)
                    {
                        StringBuilder goodBase = new StringBuilder(baseStringDef);
                        goodBase.Append(" extends");
                        _baseClasses.ForEach(x => goodBase.Append($" {x},"));
                        baseStringDef = goodBase.ToString().TrimEnd(',');
                    }
                    if (_baseInterfaces.Count > 0)
                    {
                        StringBuilder goodBase = new StringBuilder(baseStringDef);
                        if (!_isInterfaceOnly)
                            goodBase.Append(" implements");
                        else
                            goodBase.Append(" extends");
                        _baseInterfaces.ForEach(x => goodBase.Append($" {x},"));
                        baseStringDef = goodBase.ToString().TrimEnd(',');
                    }
                }
            }

            string publicString = "";
            // TypeScript only ever gets "export ". Other languages get "public " and, for classes
            // only, "abstract ".
            if (_language == "ts" && isPublic)
            {
                publicString = "export ";
            }
            else
            {
                if (isPublic)
                    publicString += "public ";
                if (isAbstract && !_isInterfaceOnly)
                {
                    publicString += "abstract ";
                }
            }

            // Attribute lines are written before the declaration and only for classes. A null
            // entry becomes an empty line.
            if (_classAttributeLines.Any() && !_isInterfaceOnly)
            {
                foreach (var myString in _classAttributeLines)
                {
                    classHeaderLines.Add(myString ?? "");
                }

            }

            // In TypeScript the brace stays on the declaration line ("{{" is a literal brace).
            // Other languages put the brace on a separate line.
            if (_language == "ts")
            {
                classHeaderLines.Add($"{publicString}{_classType}{ClassName}{baseStringDef} {{");
            }
            else
            {
                classHeaderLines.Add(publicString + _classType + ClassName + baseStringDef);
                classHeaderLines.Add("{");
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change naming without touching Setup.
        /// </summary>
        protected virtual string GetTypeName(Type type, string language)
        {
            return _parent.GetTypeName(type, language);
        }
    }
}
