/*
 * Declares the attributes that describe REST relations on API methods and on parameter classes and
 * properties. It also declares two holders that pair an attribute with the reflected member it
 * decorates. The RelationAttribute constructor checks the verb, fills in the default minimum
 * version and help URL, and derives BodySample from whatever body object it is given. The Get,
 * Put, Post and Delete subclasses fix the verb and work out GeneratedMethodName from the relation
 * name. RelationDispatchInfo and RestParameterInfo keep the reflection data next to the attribute
 * so that later code reads both together.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class RelationAttribute : Attribute
    {
        public string Relation { get; private set; }
        public string Verb { get; private set; }
        public string BodySample { get; private set; }
        /// <summary>
        /// Set only when the body argument is a Type. Subclasses and callers may also assign it
        /// directly.
        /// </summary>
        public Type BodyType { get; set; } = null;
        public Type QueryType { get; set; } = null;
        public bool Hide { get; private set; } = false;
        public Version MinimumVersion { get; private set; }
        /// <summary>
        /// Becomes "&lt;id&gt;" for delete and put when no extra URL is given, and stays null for
        /// get and post.
        /// </summary>
        public string ExtraUrlForHelp { get; private set; }
        public Type ResultType { get; set; } = null;
        public bool IsArrayResult { get; set; } = false;
        public bool IsOutputStreamed { get; set; } = false;
        public bool IsArrayInput { get; set; } = false;
        public string RelationKeyField { get; set; } = null;
        public bool RelationKeyFieldMandatory { get; set; } = false;
        public Type RelationKeyFieldType { get; set; } = null;
        public bool RelationKeyFieldNullable { get; set; } = false;

        public List<Type> DependenciesType { get; set; } = new List<Type>();
        public bool NoConnect { get; set; } = false;

        /// <summary>
        /// Lower-case entries only. The verb is lowered before the check, so subclasses passing
        /// "DELETE" or "PUT" still match.
        /// </summary>
        private static List<string> _validVerb = new List<string>() { "get", "put", "delete", "post" };

        /// <summary>
        /// The sample string is passed as the object body, so it goes through HTML encoding. No
        /// minimum version or extra URL is set, and the relation is not hidden.
        /// </summary>
        public RelationAttribute(string relation, string verb, string bodySample) :
            this(relation, verb, false, bodySample, null, false, null)
        {
        }

        public RelationAttribute(string relation, string verb, bool isBodyArray, object body, string minimumVersion, bool hide, string extraUrl)
        {
            Relation = relation;
            Verb = verb.ToLower();
            IsArrayInput = isBodyArray;
            // Any verb outside the four, such as "patch", throws a plain Exception. A null verb
            // fails earlier, at ToLower.
            if (!_validVerb.Contains(Verb))
                throw new Exception("invalid verb");

            Hide = hide;
            // A malformed version string makes the Version constructor throw.
            if (!string.IsNullOrEmpty(minimumVersion))
                MinimumVersion = new Version(minimumVersion);
            else
                MinimumVersion = new Version("1.0.0.0");
            if (string.IsNullOrEmpty(extraUrl))
            {
                if (Verb == "delete" || Verb == "put")
                    ExtraUrlForHelp = "<id>";
            }
            else
                ExtraUrlForHelp = extraUrl;

            // A null body leaves BodySample null.
            if (body != null)
            {
                if (body is Type)
                {
                    BodyType = (body as Type);
                    // A RestParameter subclass is instantiated through its parameterless
                    // constructor. The array flag then chooses between the single and the array
                    // sample. Any other Type gives an empty sample.
                    if (BodyType.IsSubclassOf(typeof(RestParameter)))
                    {
                        RestParameter gen = Activator.CreateInstance(body as Type) as RestParameter;
                        if (!isBodyArray)
                            BodySample = gen.GetSampleBody();
                        else
                            BodySample = gen.GetArraySampleBody();
                    }
                    else
                        BodySample = "";
                }
                else if (body is string)
                {
                    // String samples are HTML-encoded, so "<a>" is stored as "&lt;a&gt;".
                    BodySample = System.Web.HttpUtility.HtmlEncode((string)body);
                }
                else
                {
                    // A body that is neither a Type nor a string gets "{}".
                    BodySample = "{}";
                }
            }
        }
    }

    public class DeleteRelationAttribute : RelationAttribute
    {
        /// <summary>
        /// An empty or null methodName falls back to "Delete" + relation, so "Users" gives
        /// "DeleteUsers".
        /// </summary>
        public DeleteRelationAttribute(string relation, string methodName, bool isArrayInput, Type paramType)
            : base(relation, "DELETE", isArrayInput, paramType, null, false, null)
        {
            if (!string.IsNullOrEmpty(methodName))
                GeneratedMethodName = methodName;
            else
                GeneratedMethodName = "Delete" + relation;
        }

        public DeleteRelationAttribute(string relation)
            : base(relation, "DELETE", false, null, null, false, null)
        {
            GeneratedMethodName = "Delete" + relation;
        }

        public string GeneratedMethodName { get; protected set; } = "";
    }

    public class PutRelationAttribute : RelationAttribute
    {
        /// <summary>
        /// Passes relation itself as methodName, so the generated name equals relation instead of
        /// "Set" + relation.
        /// </summary>
        public PutRelationAttribute(string relation) :
            this(relation, relation, false, null)
        {
        }

        public PutRelationAttribute(string relation, string methodName, bool isArrayInput, Type paramType)
            : base(relation, "PUT", isArrayInput, paramType, null, false, null)
        {
            if (!string.IsNullOrEmpty(methodName))
                GeneratedMethodName = methodName;
            else
                GeneratedMethodName = "Set" + relation;

            IsArrayInput = isArrayInput;
        }

        /// <summary>
        /// This overload always derives the name, so "Tags" gives "SetTags".
        /// </summary>
        public PutRelationAttribute(string relation, bool isArrayInput, Type paramType)
            : base(relation, "PUT", isArrayInput, paramType, null, false, null)
        {

            GeneratedMethodName = "Set" + relation;
            IsArrayInput = isArrayInput;
        }

        public string GeneratedMethodName { get; protected set; } = "";
    }

    public class PostRelationAttribute : RelationAttribute
    {
        /// <summary>
        /// Stores the result shape on top of the base fields. An empty methodName falls back to
        /// "Add" + relation.
        /// </summary>
        public PostRelationAttribute(string relation, string methodName, bool isArrayInput, Type paramType, string resultFieldId, bool isArrayResult, Type resultType)
            : base(relation, "POST", isArrayInput, paramType, null, false, null)
        {
            if (!string.IsNullOrEmpty(methodName))
                GeneratedMethodName = methodName;
            else
                GeneratedMethodName = "Add" + relation;

            ResultType = resultType;
            ResultFieldId = resultFieldId;
            IsArrayResult = isArrayResult;
            IsArrayInput = isArrayInput;
        }

        /// <summary>
        /// Passes relation as methodName, so the generated name equals relation.
        /// </summary>
        public PostRelationAttribute(string relation) :
            this(relation, relation, false, null, null, false, null)
        {
        }

        /// <summary>
        /// This overload always derives the name as "Add" + relation.
        /// </summary>
        public PostRelationAttribute(string relation, bool isArrayInput, Type paramType, string resultFieldId, bool isArrayResult, Type resultType)
            : base(relation, "POST", isArrayInput, paramType, null, false, null)
        {
            GeneratedMethodName = "Add" + relation;
            ResultType = resultType;
            ResultFieldId = resultFieldId;
            IsArrayResult = isArrayResult;
            IsArrayInput = isArrayInput;
        }

        public string ResultFieldId { get; protected set; } = null;

        public string GeneratedMethodName { get; protected set; } = "";
    }

    /// <summary>
    /// Adds the parent relation field and key. Every other argument is forwarded unchanged to
    /// GetRelationAttribute.
    /// </summary>
    public class GetFieldObjectRelationAttribute : GetRelationAttribute
    {
        public string ParentRelationField { get; protected set; } = null;

        public string ParentRelationKey { get; protected set; } = null;

        public GetFieldObjectRelationAttribute(string relation,
            string parentRelation, string parentRelationKey,
            bool arrayResult,
            Type type,
            string relationKeyField = "Id", bool relationKeyFieldMandatory = false, Type relationFieldType = null,
            string queryStringParam = null, string minimumVersion = null, bool hide = false, string extractUrl = null, bool isVirtual = false) :
            base(relation, arrayResult, type, relationKeyField, relationKeyFieldMandatory, relationFieldType, queryStringParam, minimumVersion, hide, extractUrl, isVirtual)
        {
            ParentRelationField = parentRelation;
            ParentRelationKey = parentRelationKey;
        }
    }

    public class GetRelationAttribute : RelationAttribute
    {
        /// <summary>
        /// Always uses the GET verb with no body, so BodySample stays null. The key field defaults
        /// to "Id", and ExtraUrlForHelp is null unless extractUrl is given.
        /// </summary>
        public GetRelationAttribute(string relation, bool arrayResult = false, Type type = null, string relationKeyField = "Id", bool relationKeyFieldMandatory = false, Type relationFieldType = null, string queryStringParam = null, string minimumVersion = null, bool hide = false, string extractUrl = null, bool isVirtual = false) :
            base(relation, "GET", false, null, minimumVersion, hide, extractUrl)
        {
            ResultType = type;
            if (type != null)
            {
                // A result type derived from RestParameter must have a parameterless constructor,
                // since Activator.CreateInstance is called on it here.
                if (type.IsSubclassOf(typeof(RestParameter)))
                {
                    var objType = Activator.CreateInstance(type);
                }
            }
            IsArrayResult = arrayResult;
            RelationKeyField = relationKeyField;
            RelationKeyFieldType = relationFieldType;
            QueryStringParam = queryStringParam;
            RelationKeyFieldMandatory = relationKeyFieldMandatory;
            IsVirtual = isVirtual;
        }

        public string QueryStringParam { get; protected set; } = null;

        public bool IsVirtual { get; protected set; } = false;

        public bool IsOverride { get; protected set; } = false;

        public bool IsEntityRelation {get;set; } = false;
    }

    /// <summary>
    /// A marker with no data. It has no AttributeUsage, so the default targets apply.
    /// </summary>
    public class GetEntityRelationAttribute : Attribute
    {
        public GetEntityRelationAttribute()
        {
        }
    }

    /// <summary>
    /// Pairs a method's relation attribute with its reflected method. The parameter list is read
    /// once, in the constructor.
    /// </summary>
    public class RelationDispatchInfo
    {
        public RelationAttribute Attribute { get; private set; }
        public MethodInfo MethodInfo { get; private set; }
        public bool IsAsync { get; private set; }
        public ParameterInfo[] ParamInfo { get; private set; }
        public string DeclaringClass { get; private set; }

        public RelationDispatchInfo(RelationAttribute attribute, MethodInfo methodInfo, bool isAsync, string declaringClass)
        {
            Attribute = attribute;
            MethodInfo = methodInfo;
            ParamInfo = methodInfo.GetParameters();
            IsAsync = isAsync;
            DeclaringClass = declaringClass;
        }
    }

    /// <summary>
    /// Describes the output shape of a method or property: its type, whether it is an array, and
    /// whether it is streamed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RelationOutputAttribute : Attribute
    {
        public Type OutputType { get; protected set; } = null;

        public bool IsOutputArray { get; protected set; } = false;

        public bool IsOutputStreamed { get; protected set; } = false;

        public RelationOutputAttribute(Type outputType, bool isOutputArray = false, bool isStreamed = false)
        {
            OutputType = outputType;
            IsOutputArray = isOutputArray;
            IsOutputStreamed = isStreamed;
        }
    }

    /// <summary>
    /// Names one class type that the decorated class depends on. Only one is allowed per class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class DependenciesAttribute : Attribute
    {
        public Type ClassType { get; protected set; } = null;
        public DependenciesAttribute(Type classType)
        {
            ClassType = classType;
        }
    }    

    /// <summary>
    /// Marks a whole parameter class as optional or required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class RestParameterClassAttribute : Attribute
    {
        public RestParameterClassAttribute(bool optional)
        {
            Optional = optional;
        }

        public bool Optional { get; private set; }
    }

    /// <summary>
    /// Marks a property as optional or required, with an optional sample value and alternate name.
    /// Both stay null unless the matching constructor is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RestParameterPropertyAttribute : Attribute
    {
        public RestParameterPropertyAttribute(bool optional)
        {
            Optional = optional;
            SampleValue = null;
        }

        public RestParameterPropertyAttribute(bool optional, string sampleValue)
        {
            Optional = optional;
            SampleValue = sampleValue;
        }

        public RestParameterPropertyAttribute(bool optional, string sampleValue, string alternateName)
        {
            Optional = optional;
            SampleValue = sampleValue;
            AlternateName = alternateName;
        }

        public bool Optional { get; private set; }
        public string SampleValue { get; private set; }
        public string AlternateName { get; private set; }
    }

    /// <summary>
    /// Property marker with no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RestParameterHierarchyAttribute : Attribute
    {
        public RestParameterHierarchyAttribute()
        {
        }
    }

    /// <summary>
    /// Property marker with no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RestParameterHierarchyIgnoreAttribute : Attribute
    {
        public RestParameterHierarchyIgnoreAttribute()
        {
        }
    }

    /// <summary>
    /// Pairs a parameter property's attribute with its reflected property.
    /// </summary>
    public class RestParameterInfo
    {
        public RestParameterInfo(RestParameterPropertyAttribute attribute, PropertyInfo propertyInfo)
        {
            Attribute = attribute;
            PropertyInfo = propertyInfo;
        }

        public RestParameterPropertyAttribute Attribute { get; private set; }
        public PropertyInfo PropertyInfo { get; private set; }
    }
}
