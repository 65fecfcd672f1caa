/*
 * Turns incoming JSON into instances of RestParameter subclasses, and produces sample and
 * serialized JSON from those instances. The constructor runs reflection once for each concrete
 * type. It reads the public properties marked with RestParameterPropertyAttribute and the public
 * methods marked with RelationAttribute, and fills three static caches keyed by that type.
 * BuildParam walks the cached properties and converts each JSON token according to the property's
 * type. It recurses into nested RestParameter values and lists of them, and retries once with an
 * alternate name when an attempt throws. TryCast and BuildOverloadParam rebuild another subclass
 * from the DataSource kept by the last BuildParam call, so BuildParam has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Role.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Net;
using Cookie = System.Net.Cookie;
using System.Collections;
using System.ComponentModel;
/// ReSharper disable CheckNamespace

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    /// <summary>
    /// Base for request parameter classes. A subclass needs a public parameterless constructor,
    /// because BuildParam&lt;T&gt;, BuildList and the nested-value branches create instances
    /// through new T() or Activator.CreateInstance.
    /// </summary>
    public class RestParameter
    {
        /// <summary>
        /// JSON instance source.
        /// </summary>
        [JsonIgnore]
        public JToken DataSource { get; private set; }

        /// <summary>
        /// Are the parameters optional?.
        /// </summary>
        [JsonIgnore]
        public bool IsOptional
        {
            get
            {
                // The attribute is read from the runtime subclass using the default inherited
                // lookup; when no attribute is found, the parameters count as mandatory.
                var propertyAttribute = GetType().GetCustomAttribute<RestParameterClassAttribute>();
                if (propertyAttribute != null)
                {
                    return propertyAttribute.Optional;
                }

                return false;
            }
        }

        /// <summary>
        /// Is the hierarchy mode allowed?.
        /// </summary>
        [JsonIgnore]
        protected bool IsHierarchyAllowed => !CanExpand && PreverseHierarchy;

        /// <summary>
        /// Expand mode - Allocated at the object instanciation time.
        /// </summary>
        [JsonIgnore]
        public bool CanExpand { get; set; } = true;

        /// <summary>
        /// Default Camel Case Naming Strategies
        /// </summary>
        private static JsonSerializerSettings CamelCasingSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            }
        };

        /// <summary>
        /// Camel Case Serializer
        /// </summary>
        private static JsonSerializer CamelCasingSerializer = JsonSerializer.Create(CamelCasingSettings);

        /// <summary>
        /// Apply Camel casing to the object json representation
        /// </summary>
        public static bool UseCamelCasingNaming
        {
            // The getter is private, so other code can switch the flag but only the sample-body
            // and ToJson methods here read it; being static, one setting applies to every instance
            // in the process.
            private get;
            set;
        } = false;

        /// <summary>
        /// Preserve hierarchy mode - Allocated at the object instanciation time.
        /// </summary>
        [JsonIgnore]
        public bool PreverseHierarchy { get; set; } = false;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RestParameter()
        {
            // GetType returns the most derived type even inside this base constructor, so each
            // subclass gets its own cache entries.
            var currentInstanceType = GetType();

            // One lock on the property cache guards the check-then-add on all three dictionaries,
            // so two first instances of a new type created at once cannot both add the same key,
            // which Dictionary.Add would reject.
            lock (RestParameterInstancesProperties)
            {
                if (!RestParameterOverloadTypes.ContainsKey(currentInstanceType))
                {
                    // The stored parent may be null when no qualifying hierarchy base exists;
                    // ContainsKey still sees that null entry, so the base-type walk runs once per
                    // type.
                    RestParameterOverloadTypes.Add(currentInstanceType, GetOverloadParentType(currentInstanceType));
                }

                // The method cache is filled inside this same block, so in this constructor a type
                // gains its property entry and its method entry together.
                if (!RestParameterInstancesProperties.ContainsKey(currentInstanceType))
                {
                    var properties = new List<RestParameterInfo>();

                    // Only public properties that carry the attribute are kept; BuildParam and the
                    // sample body never read or write unmarked properties.
                    var parameterProperties = currentInstanceType
                        .GetProperties().Where(x => x.GetCustomAttributes(typeof(RestParameterPropertyAttribute), false).Count() > 0);

                    foreach (var propertyInfo in parameterProperties)
                    {
                        // Add attribute
                        var attribute = propertyInfo.GetCustomAttributes(typeof(RestParameterPropertyAttribute), false)
                            .First() as RestParameterPropertyAttribute;


                        // When a property carries several such attributes, only the first one
                        // returned is used.
                        properties.Add(new RestParameterInfo(attribute, propertyInfo));
                    }

                    RestParameterInstancesProperties.Add(currentInstanceType, properties);

                    // DetectMethod throws when two methods share both relation and verb, and that
                    // exception surfaces here, from the constructor of the first instance.
                    var methodSpecs = DetectMethod(currentInstanceType);

                    RestParameterInstancesMethods.Add(currentInstanceType, methodSpecs);
                }
            }
        }

        /// <summary>
        /// Groups the type's relation methods by relation name and then by verb, both in
        /// SortedDictionary key order, each entry holding the attribute as completed by
        /// BuildAttribute.
        /// </summary>
        public static SortedDictionary<string, SortedDictionary<string, RelationDispatchInfo>> DetectMethod(Type type)
        {
            SortedDictionary<string, SortedDictionary<string, RelationDispatchInfo>> relationMethods = new SortedDictionary<string, SortedDictionary<string, RelationDispatchInfo>>();

            // GetMethods returns public instance and static methods including inherited ones, so a
            // relation declared on a base class appears for each subclass, and the DeclaringType
            // name passed below names that base.
            var methods = type.GetMethods();

            foreach (var method in methods)
            {
                RelationAttribute attribute = RestParameter.BuildAttribute(method);

                if (attribute != null)
                {
                    if (!relationMethods.ContainsKey(attribute.Relation))
                    {
                        relationMethods.Add(attribute.Relation, new SortedDictionary<string, RelationDispatchInfo>());
                    }

                    var asyncStateMachineAttribute = typeof(AsyncStateMachineAttribute);
                    // A method declared async carries AsyncStateMachineAttribute; the resulting
                    // flag is stored in RelationDispatchInfo so that awaitable handlers can be
                    // told apart.
                    var firstAttribute = method.GetCustomAttribute(asyncStateMachineAttribute) as AsyncStateMachineAttribute;

                    var relationDispatchInfo = new RelationDispatchInfo(attribute, method, firstAttribute != null,
                        method.DeclaringType.Name);

                    var relationMethodsByVerb = relationMethods[attribute.Relation];

                    // Dictionary.Add throws if two methods declare the same verb for the same
                    // relation, for example two get methods for one relation.
                    relationMethodsByVerb.Add(attribute.Verb, relationDispatchInfo);
                }
            }

            foreach (var relationMethodsByVerb in relationMethods.Values)
            {
                // When any verb of a relation declares a relation key field, the first one found
                // in sorted verb order is copied onto that relation's "get" entry.
                if (relationMethodsByVerb.Values.Any(x => x.Attribute.RelationKeyField != null))
                {
                    // Example: if post and put both set a key field, the value from post is taken,
                    // because it sorts first.
                    var firstWhereRelationKeyFieldIsNotNull = relationMethodsByVerb.Values.First(x => x.Attribute.RelationKeyField != null);

                    var relationKeyField = firstWhereRelationKeyFieldIsNotNull.Attribute.RelationKeyField;
                    var relationKeyFieldType = firstWhereRelationKeyFieldIsNotNull.Attribute.RelationKeyFieldType;
                    // The key field is only copied when this relation has a "get" verb; verbs are
                    // stored lower-cased.
                    if (relationMethodsByVerb.ContainsKey("get"))
                    {
                        // This changes the attribute object held by the get entry, so anything
                        // later reading that entry sees the copied key field and its type.
                        relationMethodsByVerb["get"].Attribute.RelationKeyField = relationKeyField;
                        relationMethodsByVerb["get"].Attribute.RelationKeyFieldType = relationKeyFieldType;
                    }
                }
            }
            return relationMethods;
        }

        /// <summary>
        /// Returns null for a method without RelationAttribute. Otherwise it returns that attribute
        /// after setting its result type, array flag, entity-relation flag and dependencies from
        /// the method's other attributes or from its return type.
        /// </summary>
        public static RelationAttribute BuildAttribute(MethodInfo method)
        {
            RelationAttribute relationAttribute = method
                .GetCustomAttributes(typeof(RelationAttribute), false)
                .FirstOrDefault() as RelationAttribute;

            if (relationAttribute == null)
            {
                return null;
            }

            var outputAttribute = method
                .GetCustomAttributes(typeof(RelationOutputAttribute), false)
                .FirstOrDefault() as RelationOutputAttribute;

            // An explicit RelationOutputAttribute takes precedence; the return type is inspected
            // only when that attribute is absent.
            if (outputAttribute != null)
            {
                relationAttribute.ResultType = outputAttribute.OutputType;
                relationAttribute.IsArrayResult = outputAttribute.IsOutputArray;
                relationAttribute.IsOutputStreamed = outputAttribute.IsOutputStreamed;
            }
            else
            {
                Type returnType = method.ReturnType;

                AsyncStateMachineAttribute firstAttribute = method.GetCustomAttribute(typeof(AsyncStateMachineAttribute)) as AsyncStateMachineAttribute;
                if (firstAttribute != null)
                {
                    // For async methods the declared return type is Task<X>, so X is used instead.
                    // A non-generic Task has no type argument and is kept as is.
                    if (method.ReturnType.IsGenericType)
                    {
                        // Example: async Task<List<Foo>> gives List<Foo> here, which the list
                        // branch below turns into ResultType Foo with IsArrayResult true.
                        returnType = method.ReturnType.GenericTypeArguments[0];
                    }
                }

                // A single subclass result, for example Foo from an async method returning
                // Task<Foo>, where Foo derives from RestParameter.
                if (returnType.IsSubclassOf(typeof(RestParameter)))
                {
                    relationAttribute.ResultType = returnType;
                    relationAttribute.IsArrayResult = false;
                }
                else if (returnType.IsGenericType && returnType.GetGenericArguments().Count() == 1)
                {
                    // Any other generic type with one argument is treated as a collection of that
                    // argument. A two-argument type such as a Dictionary, or a plain type that is
                    // not a RestParameter, leaves ResultType and IsArrayResult unset.
                    relationAttribute.ResultType = returnType.GenericTypeArguments[0];
                    relationAttribute.IsArrayResult = true;
                }
            }

            var entityRelationAttribute = method
                .GetCustomAttributes(typeof(GetEntityRelationAttribute), false)
                .FirstOrDefault() as GetEntityRelationAttribute;

            if (entityRelationAttribute != null)
            {
                // GetEntityRelationAttribute only takes effect on a GetRelationAttribute; on any
                // other relation kind it is ignored.
                var getRelationAttribute = relationAttribute as GetRelationAttribute;
                if (getRelationAttribute != null)
                {
                    getRelationAttribute.IsEntityRelation = true;
                }
            }

            var dependenciesAttribute = method
                .GetCustomAttributes(typeof(DependenciesAttribute), false)
                .FirstOrDefault() as DependenciesAttribute;

            if (dependenciesAttribute != null)
            {
                // Only the first DependenciesAttribute on the method is read, and its class type
                // is appended to the relation's DependenciesType list.
                relationAttribute.DependenciesType.Add(dependenciesAttribute.ClassType);
            }

            return relationAttribute;
        }

        /// <summary>
        /// Creates a rest parameter instance based on a Json token.
        /// </summary>
        public static T BuildParam<T>(JToken data) where T : RestParameter, new() 
        {
            // new T() runs the base constructor, which fills the caches for T before BuildParam
            // reads them.
            var restParameter = new T();

            restParameter.BuildParam(data);

            return restParameter;
        }

        /// <summary>
        /// Creates a rest parameter instance based on a Json token.
        /// </summary>
        public static RestParameter BuildParam(Type targetType, JToken data)
        {
            // Activator.CreateInstance needs a public parameterless constructor; a type that is
            // not a RestParameter yields null rather than an exception.
            var restParameter = Activator.CreateInstance(targetType) as RestParameter;
            if (restParameter == null)
            {
                return null;
            }
            restParameter.BuildParam(data);

            return restParameter;
        }


        /// <summary>
        /// Creates an object instance of the provided target type based on a JSON token. Allows 
        /// creation of a RestParam param based on provided class type name in the data 
        /// source
        /// </summary>
        /// <param name="overloadName">Class name (i.e. "Entity") to match against the possible overload types</param>
        public T BuildOverloadParam<T>(IEnumerable<Type> possibleOverloadTypes, string overloadName) where T : RestParameter
        {
            // Returns the first candidate type whose simple Name equals overloadName exactly and
            // that can be rebuilt from this instance's DataSource, skipping candidates that fail
            // to build. When none matches, it returns this instance cast to T, which is null if
            // this instance is not a T.
            T ret = null;

            // Only instances that called AllowHierarchy, or that set CanExpand to false and
            // PreverseHierarchy to true, take part; an empty name also skips the search.
            if (IsHierarchyAllowed && !string.IsNullOrEmpty(overloadName))
            {
                foreach (var type in possibleOverloadTypes)
                {
                    // Ensure the type actually inherits from RestParameter and that the target type 
                    // actually matches the name provided in the data source
                    if ((type.Name.Equals(overloadName)) &&
                        ((ret = TryCast(type) as T) != null))
                        return ret;
                }
            }
            // Could not find a suitable overload, just return the instance
            return this as T;
        }

        /// <summary>
        /// Creates a list of rest parameter instances based on a Json array.
        /// </summary>
        public static List<T> BuildList<T>(JContainer data) where T : RestParameter, new()
        {
            // The input has to be a JArray; any other container, such as a JObject body, is
            // reported as a 400 that names the expected item type.
            var array = data as JArray;
            if (array == null)
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest,
                    "Body should be an array of " + typeof(T).Name);
            }

            var restParameters = new List<T>();
            // Each element is built on its own, so an exception from one bad element ends the
            // whole list build.
            foreach (var oneData in data)
            {
                var obj = BuildParam<T>(oneData);

                restParameters.Add(obj);
            }

            return restParameters;
        }

        /// <summary>
        /// Creates a rest parameter instance define by its property info.
        /// </summary>
        public virtual void BuildParam(JToken data)
        {
            // A string token is treated as the JSON text of an object, so a string holding {"a":1}
            // becomes an object with member a, and an empty string becomes an empty object.
            if (data.Type == JTokenType.String)
            {
                string strData = data.ToString();
                if (string.IsNullOrEmpty(strData))
                {
                    data = new JObject();
                }
                else
                {
                    data = JObject.Parse(data.ToString());
                }
            }

            // DataSource keeps the token actually used, after any string parsing; TryCast and
            // BuildOverloadParam rebuild from it later.
            DataSource = data;

            var instanceType = GetType();
            // The entry always exists here, because constructing this instance ran the base
            // constructor for its runtime type.
            var properties = RestParameterInstancesProperties[instanceType];

            var fieldsHolder = this as FieldObject;
            if (fieldsHolder != null)
            {
                // A FieldObject subclass also loads its fields from the same data, before the
                // marked properties are filled.
                fieldsHolder.LoadFields(fieldsHolder.DataSource.ToObject<JObject>());
            }

            foreach (var propertyInfo in properties)
            {
                Type propType = propertyInfo.PropertyInfo.PropertyType;
                string propTypeName = propType.Name;

                // Nullable properties are matched by their underlying type, so int? and Guid? take
                // the same branches as int and Guid.
                var underlyingType = Nullable.GetUnderlyingType(propType);
                if (underlyingType != null)
                {
                    propType = underlyingType;
                    propTypeName = propType.Name;
                }

                string propName = propertyInfo.PropertyInfo.Name;

                // Each property is tried under its own name first and, after an exception, once
                // more under AlternateName. A break inside this loop ends the attempts for this
                // property and moves on to the next one.
                bool tryAgain;
                do
                {
                    tryAgain = false;
                    try
                    {
                        if (propType == typeof(string))
                        {
                            // The Optional flag is handed to the extraction helper, which decides
                            // what a missing token means; a null result leaves the property
                            // untouched.
                            string valueToken = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                            if (valueToken != null)
                            {
                                propertyInfo.PropertyInfo.SetValue(this, valueToken);
                            }
                        }
                        else if (propType == typeof(DateTime))
                        {
                            JToken valueToken = data.SelectTokenIgnoreCase(propName);

                            if (valueToken != null)
                            {
                                string date;

                                try
                                {
                                    // Json.NET reads ISO date strings as date tokens by default,
                                    // and these are rewritten as round-trip "o" text; a token that
                                    // cannot convert to DateTime falls back to its raw string.
                                    date = valueToken.Value<DateTime>().ToString("o");
                                }
                                catch (Exception)
                                {
                                    date = valueToken.Value<string>();
                                }

                                // Both forms reach ValidateDateTimeParam as text, and the value it
                                // returns is what gets assigned.
                                DateTime datetimeValue = ParameterHelper.ValidateDateTimeParam(propName, date);

                                propertyInfo.PropertyInfo.SetValue(this, datetimeValue);
                            }
                            else
                            {
                                // A missing DateTime is reported only for a mandatory property; an
                                // optional one keeps its current value.
                                if (!propertyInfo.Attribute.Optional)
                                {
                                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, "Token " + propName + " is not optional");
                                }
                            }
                        }
                        else if (propType == typeof(Guid))
                        {
                            string guidToken = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                            if (guidToken != null)
                            {
                                // Surrounding whitespace and double quotes are removed first, so a
                                // token that arrives as a quoted JSON string still parses.
                                guidToken = guidToken.Trim().TrimStart('"').TrimEnd('"');
                                // Text starting with a brace is read as an object whose Value
                                // member holds the GUID. Anything else goes to Guid.Parse, which
                                // throws on malformed text and so leads to the alternate-name
                                // retry or out of the method.
                                if(guidToken.StartsWith("{"))
                                {
                                    JObject guidTokenObj = JObject.Parse(guidToken);
                                    Guid? nullableGuid = guidTokenObj.SelectGuidToken("Value");
                                    propertyInfo.PropertyInfo.SetValue(this, nullableGuid);
                                }
                                else
                                {
                                    propertyInfo.PropertyInfo.SetValue(this, Guid.Parse(guidToken));
                                }
                            }
                        }
                        else if (propType == typeof(JArray))
                        {
                            JArray tokenArray = JsonHelper.ExtractJArrayToken(data, propName, propertyInfo.Attribute.Optional);
                            if (tokenArray != null)
                            {
                                propertyInfo.PropertyInfo.SetValue(this, tokenArray);
                            }
                        }
                        else if (propType == typeof(JObject))
                        {
                            JObject tokenObject = JsonHelper.ExtractJObjectToken(data, propName, propertyInfo.Attribute.Optional);
                            if (tokenObject != null)
                            {
                                propertyInfo.PropertyInfo.SetValue(this, tokenObject);
                            }
                        }
                        else if (propType == typeof(byte[]))
                        {
                            string byteArray = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                            if (byteArray != null)
                            {
                                // The text has to be Base64; malformed text throws
                                // FormatException, which goes to the catch below.
                                byte[] rayByte = Convert.FromBase64String(byteArray);
                                propertyInfo.PropertyInfo.SetValue(this, rayByte);
                            }
                        }
                        else if (propType.IsEnum)
                        {
                            string enumValue = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                            // Missing or empty enum text leaves the property at its current value.
                            if (!string.IsNullOrEmpty(enumValue))
                            {
                                try
                                {
                                    // Enum.Parse accepts member names (case-sensitive) or numeric
                                    // strings, and comma-separated names combine into one value,
                                    // for example "Read,Write" for a flags enum.
                                    object enumEntry = Enum.Parse(propType, enumValue);
                                    propertyInfo.PropertyInfo.SetValue(this, enumEntry);
                                }
                                catch (Exception)
                                {
                                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, "Invalid enumeration value " + enumValue);
                                }
                            }
                        }
                        else if (propType.IsGenericType)
                        {
                            // Generic properties are tried in this order: list of enum, list of
                            // direct RestParameter subclasses, any other one-argument generic, and
                            // finally two-argument types as dictionaries.
                            if (propType.GenericTypeArguments.Count() == 1 && propType.GenericTypeArguments[0].IsEnum)
                            {
                                var elementType = propType.GenericTypeArguments[0];
                                var token = data.SelectTokenIgnoreCase(propName);
                                if (token == null)
                                {
                                    if (!propertyInfo.Attribute.Optional)
                                    {
                                        RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest,
                                            "Token " + propName + " is not optional");
                                    }

                                    // A missing optional enum list leaves the property unset and
                                    // moves on to the next property.
                                    break;
                                }

                                var listType = typeof(List<>);
                                var constructedListType = listType.MakeGenericType(elementType);
                                // The property has to accept a List of the enum type, because that
                                // is the object assigned to it.
                                IList enumList = (IList)Activator.CreateInstance(constructedListType);
                                if (token.Type == JTokenType.Array)
                                {
                                    var tokenArray = JsonHelper.ExtractJArrayToken(data, propName, propertyInfo.Attribute.Optional);
                                    if (tokenArray != null)
                                    {
                                        // Array form: each element is read as a string and parsed,
                                        // so ["Red","Blue"] gives two entries; a failed parse
                                        // throws and reaches the retry catch.
                                        var jtokenList = tokenArray.ToObject<List<string>>();
                                        foreach (var jtokenValue in jtokenList)
                                        {
                                            object enumEntry = Enum.Parse(elementType, jtokenValue);

                                            enumList.Add(enumEntry);
                                        }
                                        propertyInfo.PropertyInfo.SetValue(this, enumList);
                                    }
                                }
                                else
                                {
                                    var enumValues = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                                    if (!string.IsNullOrEmpty(enumValues))
                                    {
                                        // String form: the value is split on commas, so "Red,Blue"
                                        // gives two entries.
                                        var listOfValues = enumValues.Split(',');
                                        for (int i = 0; i < listOfValues.Length; i++)
                                        {
                                            object enumEntry = Enum.Parse(elementType, listOfValues[i]);

                                            enumList.Add(enumEntry);
                                        }
                                        propertyInfo.PropertyInfo.SetValue(this, enumList);
                                    }
                                }
                                break;
                            }

                            // Comparing BaseType matches only types that derive directly from
                            // RestParameter; a deeper subclass as element type falls through to
                            // the generic conversion below.
                            if (propType.GenericTypeArguments.Count() == 1 && propType.GenericTypeArguments[0].BaseType == typeof(RestParameter))
                            {
                                // Get type
                                var instanceItemType = propType.GenericTypeArguments[0];

                                var listType = typeof(List<>);
                                var constructedListType = listType.MakeGenericType(instanceItemType);
                                IList restParameterList = (IList)Activator.CreateInstance(constructedListType);

                                JArray array = JsonHelper.ExtractJArrayToken(data, propName, propertyInfo.Attribute.Optional);

                                if (array != null)
                                {
                                    // Each element goes through its own BuildParam, so lists and
                                    // objects nested inside it are handled recursively.
                                    foreach (var token in array)
                                    {
                                        // Create instance
                                        RestParameter instance = (RestParameter)Activator.CreateInstance(instanceItemType);

                                        // Build params
                                        instance.BuildParam(token);

                                        // Add instance to results
                                        restParameterList.Add(instance);
                                    }

                                    // Set instance
                                    propertyInfo.PropertyInfo.SetValue(this, restParameterList);
                                }
                                break;
                            }

                            // Simple array (i.e. Guid[], Integer[], etc)
                            if (propType.GenericTypeArguments.Count() == 1)
                            {
                                // Simple lists accept either a JSON array, converted by ToObject,
                                // or a string such as "[1,2,3]" that is split by hand.
                                JToken fieldToken = data.SelectTokenIgnoreCase(propName);
                                if (fieldToken != null && fieldToken.Type == JTokenType.Array)
                                {
                                    JArray jArray = JsonHelper.ExtractJArrayToken(data, propName, propertyInfo.Attribute.Optional);
                                    if (jArray != null)
                                    {
                                        object list = jArray.ToObject(propType);
                                        propertyInfo.PropertyInfo.SetValue(this, list);
                                    }
                                }
                                else if (fieldToken != null && fieldToken.Type == JTokenType.String)
                                {
                                    string jArrayString = JsonHelper.ExtractToken(data, propName, propertyInfo.Attribute.Optional);
                                    if (!string.IsNullOrEmpty(jArrayString))
                                    {
                                        Type listType = propType.GenericTypeArguments[0];
                                        Type genericListType = typeof(List<>);
                                        Type constructedListType = genericListType.MakeGenericType(listType);
                                        IList list = (IList)Activator.CreateInstance(constructedListType);

                                        TypeConverter typeConverter = TypeDescriptor.GetConverter(listType);
                                        // Example: "[1,2,3]" for a list of int becomes "1", "2"
                                        // and "3" after the brackets are trimmed and the text is
                                        // split, and each item goes through the TypeConverter for
                                        // the element type; GUID items also lose their surrounding
                                        // quotes.
                                        var arrayItems = jArrayString.TrimStart('[').TrimEnd(']').Split(',');
                                        for (int itemIndex = 0; itemIndex < arrayItems.Length; itemIndex++)
                                        {
                                            try
                                            {
                                                if(listType == typeof(Guid))
                                                {
                                                    list.Add(typeConverter.ConvertFromString(arrayItems[itemIndex].TrimStart('"').TrimEnd('"')));
                                                }
                                                else
                                                {
                                                    list.Add(typeConverter.ConvertFromString(arrayItems[itemIndex]));
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Any item that fails to convert is reported as a
                                                // 400 for the whole property.
                                                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest,
                                                    $"Token {propName} is wrong type");
                                            }
                                        }

                                        propertyInfo.PropertyInfo.SetValue(this, list);
                                    }
                                }
                                else if (fieldToken == null
                                    || fieldToken.Type == JTokenType.Null)
                                {
                                    // Not optional, should throw an exception
                                    if (!propertyInfo.Attribute.Optional)
                                    {
                                        // Only absent or null tokens are checked against Optional;
                                        // a token of another kind, such as a number or an object,
                                        // is passed over without setting the property and without
                                        // an error.
                                        RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest,
                                            $"Token {propName} is not optional");
                                    }
                                }

                                break;
                            }

                            // Dictionary
                            if (propType.GenericTypeArguments.Count() == 2)
                            {
                                // Two-argument generics are deserialized whole with ToObject, so
                                // an object {"a":1} becomes a Dictionary<string,int> holding a =
                                // 1.
                                JObject dicNameObject = JsonHelper.ExtractJObjectToken(data, propName, propertyInfo.Attribute.Optional);
                                if (dicNameObject != null)
                                {
                                    object dicObject = dicNameObject.ToObject(propType);
                                    propertyInfo.PropertyInfo.SetValue(this, dicObject);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Unlike the list branch, IsSubclassOf accepts any depth of
                            // inheritance for a single nested object.
                            if (propType.IsSubclassOf(typeof(RestParameter)))
                            {
                                JObject valueToken = JsonHelper.ExtractJObjectToken(data, propName, propertyInfo.Attribute.Optional);

                                if (valueToken != null)
                                {
                                    RestParameter rp = (RestParameter)Activator.CreateInstance(propType);
                                    rp.BuildParam(valueToken);
                                    propertyInfo.PropertyInfo.SetValue(this, rp);
                                }
                                break;
                            }

                            // All remaining types, such as numbers and booleans, go through the
                            // typed extraction helper.
                            object valueObject = JsonHelper.ExtractToken(data, propName, propType, propertyInfo.Attribute.Optional);
                            if (valueObject != null)
                            {
                                propertyInfo.PropertyInfo.SetValue(this, valueObject);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Attempt to use alternate property name.
                        if (!string.IsNullOrEmpty(propertyInfo.Attribute.AlternateName)
                            && propName != propertyInfo.Attribute.AlternateName)
                        {
                            // continue inside a do-while jumps to the condition, which is now
                            // true, so the body runs again under the alternate name. The retry
                            // happens only when the first attempt threw, not when it quietly found
                            // nothing.
                            tryAgain = true;
                            propName = propertyInfo.Attribute.AlternateName;
                            continue;
                        }
                        // On a second failure propName already equals AlternateName, so the
                        // exception propagates and ends the whole build.
                        throw ex;
                    }
                } while (tryAgain);
            }
        }

        /// <summary>
        /// Builds a JSON object that represents this object.
        /// </summary>
        public virtual JObject GetJObjectSampleBody()
        {
            // Builds a description rather than real data: each marked property maps to a string
            // giving its type, whether it is optional and an example, or to a nested sample for
            // RestParameter-typed members.
            var body = new JObject();
            var instanceType = GetType();
            var properties = RestParameterInstancesProperties[instanceType];

            foreach (var propertyInfo in properties)
            {
                string optional = propertyInfo.Attribute.Optional ? "optional" : "mandatory";

                string typeName = propertyInfo.PropertyInfo.PropertyType.Name;
                // Nullable types show their underlying name, so int? shows as Int32. Any other
                // generic is labeled by its first type argument, so List<Guid> shows as "JArray of
                // Guid".
                if (Nullable.GetUnderlyingType(propertyInfo.PropertyInfo.PropertyType) != null)
                {
                    typeName = Nullable.GetUnderlyingType(propertyInfo.PropertyInfo.PropertyType).Name;
                }
                else if (propertyInfo.PropertyInfo.PropertyType.IsGenericType)
                {
                    typeName = "JArray of " + propertyInfo.PropertyInfo.PropertyType.GenericTypeArguments[0].Name;
                }

                // A SampleValue on the attribute replaces both generated examples and nested
                // samples, giving for example "String, mandatory, ex: abc".
                if (!string.IsNullOrEmpty(propertyInfo.Attribute.SampleValue))
                {
                    body.Add(propertyInfo.PropertyInfo.Name, $"{typeName}, {optional}, ex: {propertyInfo.Attribute.SampleValue}");
                }
                else
                {
                    // RestParameter type
                    if (propertyInfo.PropertyInfo.PropertyType.BaseType == typeof(RestParameter) && propertyInfo.PropertyInfo.PropertyType != instanceType)
                    {
                        // A direct RestParameter subclass other than this type is rendered through
                        // its own sample. A property of this same type skips this branch and is
                        // described by its type name only.
                        var subObject = Activator.CreateInstance(propertyInfo.PropertyInfo.PropertyType) as RestParameter;
                        body.Add(propertyInfo.PropertyInfo.Name, subObject.GetJObjectSampleBody());
                    }
                    // list of RestParameter type
                    else if (propertyInfo.PropertyInfo.PropertyType.IsGenericType && propertyInfo.PropertyInfo.PropertyType.GenericTypeArguments[0].BaseType == typeof(RestParameter))
                    {
                        // if the property type is not the same as the parent, use the subtype's model to avoid infinite recursion error
                        if (propertyInfo.PropertyInfo.PropertyType.GenericTypeArguments[0] != instanceType)
                        {
                            // The sample array holds one example element built from a fresh
                            // instance of the item type; a list of this same type never reaches
                            // here and is left out of the body.
                            RestParameter listInstance = Activator.CreateInstance(propertyInfo.PropertyInfo.PropertyType.GenericTypeArguments[0]) as RestParameter;
                            JObject listObject = listInstance.GetJObjectSampleBody();
                            var list = new JArray();
                            list.Add(listObject);
                            body.Add(propertyInfo.PropertyInfo.Name, list);
                        }
                    }
                    else
                    {
                        string typeString = null;
                        // Only DateTime and Guid get generated examples, a current UTC timestamp
                        // and a new GUID, so the output differs on every call. Nullable forms
                        // match too, because typeName was unwrapped above.
                        switch (typeName)
                        {
                            case "DateTime":
                                typeString = DateTime.UtcNow.ToString("o");
                                break;
                            case "Guid":
                                typeString = Guid.NewGuid().ToString();
                                break;
                        }

                        if (typeString != null)
                        {
                            body.Add(propertyInfo.PropertyInfo.Name, $"{typeName}, {optional}, ex: {typeString}");
                        }
                        else
                        {
                            // Example: an optional int property with no sample value becomes
                            // "Int32, optional".
                            body.Add(propertyInfo.PropertyInfo.Name, typeName + ", " + optional);
                        }
                    }
                }
            }

            return body;
        }

        /// <summary>
        /// Builds an array JSON object that represents this object.
        /// </summary>
        public string GetArraySampleBody()
        {
            // Wraps the single sample object in an array to show the shape of a list body.
            var jobject = GetJObjectSampleBody();
            var jarray = new JArray();
            jarray.Add(jobject);

            if (UseCamelCasingNaming)
            {
                // The JSON is HTML-encoded, so quotes come out as &quot; and the result has to be
                // decoded before it parses as JSON.
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(jarray, CamelCasingSettings));
            }
            return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(jarray));
        }

        /// <summary>
        /// Builds an JSON object that represents this object.
        /// </summary>
        public virtual string GetSampleBody()
        {
            var jObject = GetJObjectSampleBody();
            if (UseCamelCasingNaming)
            {
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(jObject, CamelCasingSettings));
            }
            return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(jObject));
        }

        /// <summary>
        /// Builds the JSON representation of this object.
        /// </summary>
        public virtual JObject ToJson()
        {
            // Properties marked JsonIgnore, such as DataSource and the mode flags, are left out.
            // The camel-casing serializer is a single static instance built from
            // CamelCasingSettings.
            if (UseCamelCasingNaming)
            {
                return JObject.FromObject(this, CamelCasingSerializer);
            }
            return JObject.FromObject(this);
        }

        public override string ToString()
        {
            // Returns the JSON text from ToJson, so it follows the same casing switch.
            return ToJson().ToString();
        }

        /// <summary>
        /// Attempts to build an instance of the given instance type using the <see cref="DataSource"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>New instance of T on success, null on failure</returns>
        public T TryCast<T>() where T : RestParameter, new()
        {
            // Rebuilds DataSource as a T. Any exception becomes a null result, including the one
            // thrown while DataSource is still null because BuildParam has not run yet.
            try
            {
                return BuildParam<T>(DataSource);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Attempt to build an instance of the provided target type using the data source 
        /// </summary>
        /// <param name="targetType">Type of object to cast, must inherit from <see cref="RestParameter"/></param>
        /// <returns>New instance of targetType on success, null on failure</returns>
        public RestParameter TryCast(Type targetType)
        {
            // Types that do not derive from RestParameter return null without any attempt to build
            // them.
            if (targetType.IsSubclassOf(typeof(RestParameter)))
            {
                try
                {
                    return BuildParam(targetType, DataSource);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets both flags so that IsHierarchyAllowed becomes true, which lets BuildOverloadParam
        /// pick a named subclass; since it is protected, only subclasses can call it.
        /// </summary>
        protected void AllowHierarchy()
        {
            CanExpand = false;
            PreverseHierarchy = true;
        }
        /// <summary>
        /// Walks up from type and collects each base type it passes. If it meets a base marked with
        /// RestParameterHierarchyAttribute, it returns the collected base nearest that marked one
        /// that lacks RestParameterHierarchyIgnoreAttribute; otherwise it returns null.
        /// </summary>
        private Type GetOverloadParentType(Type type)
        {
            Type targetType = type;
            var overloadBaseTypes = new List<Type>();
            bool isRestParameterHierarchy = false;

            // The walk stops at RestParameter or FieldObject, so their own bases are never
            // inspected, though each of them can still be the marked base found one step earlier.
            while (targetType != null && targetType != typeof(FieldObject) && targetType != typeof(RestParameter))
            {
                var baseType = targetType.BaseType;
                if (baseType == null)
                    return null;
                // The false argument looks for the attribute declared on that base itself, not for
                // one inherited from further up.
                var restParameterHierarchyAttribute = baseType.GetCustomAttribute<RestParameterHierarchyAttribute>(false);
                if (restParameterHierarchyAttribute != null)
                {
                    isRestParameterHierarchy = true;
                    break;
                }

                overloadBaseTypes.Add(baseType);
                targetType = baseType;
            }

            if (isRestParameterHierarchy)
            {
                // Example: for D : C : B : A with A marked, the list is [C, B]. B is checked first
                // and returned unless it is ignored, then C. For C : A the list is empty and the
                // result is null.
                for (int targetTypeIndex = overloadBaseTypes.Count - 1; targetTypeIndex >= 0; targetTypeIndex--)
                {
                    Type overloadParentType = overloadBaseTypes[targetTypeIndex];
                    var restParameterHierarchyIgnoreAttribute = overloadParentType.GetCustomAttribute<RestParameterHierarchyIgnoreAttribute>(false);

                    if (restParameterHierarchyIgnoreAttribute == null)
                        return overloadParentType;
                }
            }

            return null;
        }        

        /// <summary>
        /// Store parameter properties by instance type.
        /// </summary>
        public static Dictionary<Type, List<RestParameterInfo>> RestParameterInstancesProperties =
            new Dictionary<Type, List<RestParameterInfo>>();

        /// <summary>
        /// Store relation methods by instance type.
        /// </summary>
        public static Dictionary<Type, SortedDictionary<string, SortedDictionary<string, RelationDispatchInfo>>> RestParameterInstancesMethods =
            new Dictionary<Type, SortedDictionary<string, SortedDictionary<string, RelationDispatchInfo>>>();

        /// <summary>
        /// Maps each constructed type to the parent found by GetOverloadParentType; the value is
        /// null when no base qualifies.
        /// </summary>
        public static Dictionary<Type, Type> RestParameterOverloadTypes =
            new Dictionary<Type, Type>();
    }
}
