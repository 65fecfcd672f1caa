/*
 * Generates C# or TypeScript client source from reflected RestParameter types and their relation
 * attributes, and returns it in an HTTP response as an HTML page or a JSON object. Code templates
 * are read once from embedded text resources into a shared, case-insensitive section map, then
 * filled by placeholder replacement in GenerateFromResourceContent. The class, property and method
 * generators append unindented lines to lists the caller owns. GetTypeName maps types to
 * target-language names and, as a side effect, records the RestParameter types it meets in
 * _restParameterInnerClasses. GenerateClass then writes the line lists in a fixed section order
 * through GenCode, which re-indents each line by counting brackets and escapes it for HTML when
 * asked. Virtual hooks let derived generators change relation names, field keys, extra
 * placeholders and GET output.
 */
using System.Collections;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
	/// <summary>
	/// Instances hold indentation state and the discovered RestParameter types, while the template
	/// map is static and shared by all instances; the protected virtual members are the points a
	/// derived generator can override.
	/// </summary>
	public class BaseCodeGenerator
	{
		#region constants

		/// <summary>
		/// Language keys: every language argument is compared to these exact lowercase strings with
		/// ==, so "CS" or "Ts" would match neither.
		/// </summary>
		public const string CS = "cs";
		public const string TS = "ts";

		/// <summary>
		/// Wrapped around the output only for HTML requests that have a file header; GenCode writes
		/// both with skipNormalize set so their tags are not escaped.
		/// </summary>
		public const string HtmlHeader = "<!DOCTYPE html><html><head></head><body>";
		public const string HtmlFooter = "</body></html>";

		#endregion constants

		#region Properties

		/// <summary>
		/// In TypeScript output, GenCode turns every double quote into a single quote when true,
		/// and every single quote into a double quote when false; it also picks the quote style of
		/// empty-string defaults in GenerateProperty.
		/// </summary>
		public bool TypescriptSingleQuote { get; set; } = true;

		/// <summary>
		/// Spaces, or &amp;nbsp; entities in HTML, per indentation level for TypeScript; C# output
		/// always uses 4.
		/// </summary>
		public int TypescriptTabSize { get; set; } = 4;

		#endregion Properties

		#region Fields

		/// <summary>
		/// Guards writes to _codeSections from the static constructor and the AddCode methods;
		/// reads in GenerateFromResourceContent do not take it.
		/// </summary>
		protected static object _lock;

		/// <summary>
		/// Template sections keyed by their marker name, compared case-insensitively.
		/// GenerateFromResourceContent always appends CS or TS before lookup, so only sections
		/// whose names end that way are reachable from there.
		/// </summary>
		protected static Dictionary<string, string> _codeSections;

		protected static Regex _codeRegex;

		/// <summary>
		/// Current indentation depth for GenCode. Only GenerateClass resets it, so lines written
		/// through GenCode outside GenerateClass continue from the depth the previous call left,
		/// and interleaved generation on one instance would share it.
		/// </summary>
		protected int _tabCount = 0;

		/// <summary>
		/// Characters that open an indentation level; GenCode counts them on each line, including
		/// any that appear inside string literals of the generated code.
		/// </summary>
		protected List<char> _tabulationStartChar = new List<char>
		{
			'{', '[',
		};

		/// <summary>
		/// Matching closers; only the difference between openers and closers on a line matters, not
		/// which kind they are.
		/// </summary>
		protected List<char> _tabulationEndChar = new List<char>
		{
			'}', ']',
		};

		/// <summary>
		/// Filled by GetTypeName with a (class name, type) pair for each RestParameter type it can
		/// instantiate; new entries go to the front and names are deduplicated case-insensitively.
		/// Nothing in this class clears it.
		/// </summary>
		protected List<KeyValuePair<string, Type>> _restParameterInnerClasses = new List<KeyValuePair<string, Type>>();

		#endregion Fields

		/// <summary>
		/// Runs once, before the first use of the type, and loads every matching embedded template
		/// resource into _codeSections.
		/// </summary>
		static BaseCodeGenerator()
		{
			_lock = new object();

			_codeSections = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			// Compiled once because it is run against every line of every template resource.
			_codeRegex = new Regex(@"\/\*\[(.*)\]\*\/", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

			lock (_lock)
			{
				try
				{
					// Only resources of this assembly are scanned; other templates can be
					// registered through AddCodeContent.
					var ressources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());

					// Selection is by substring, so any resource whose name contains both
					// fragments anywhere is loaded, in manifest order.
					var codeGenerationRessources = ressources.Where(x => x.Contains("CodeGeneration.") && x.Contains(".txt"));

					foreach (var codeGenerationRessource in codeGenerationRessources)
					{
						var streamReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(codeGenerationRessource));

						var text = streamReader.ReadToEnd();

						// One resource may hold several sections, each introduced by a marker
						// line.
						AddCodeResource(text);
					}
				}
				catch (Exception e)
				{
					// Any failure, including a duplicate section name rejected by Dictionary.Add,
					// is only printed; resources after the failing one are not loaded, and their
					// sections later surface as "resource not found" exceptions in
					// GenerateFromResourceContent.
					Console.WriteLine(e.ToString());
				}
			}
		}

		/// <summary>
		/// This methods generate a well formed result (html or json encapsulation) of trivia codes
		/// </summary>
		/// <param name="htmlRequest"></param>
		/// <param name="language"></param>
		/// <param name="interfaceOnly"></param>
		/// <param name="fileHeader"></param>
		/// <param name="classHeader"></param>
		/// <param name="classFields"></param>
		/// <param name="classProperties"></param>
		/// <param name="classInnerClasses"></param>
		/// <param name="classConstructor"></param>
		/// <param name="classMethods"></param>
		/// <param name="fileFooter"></param>
		/// <returns></returns>
		public HttpResponseMessage GenerateClass( bool htmlRequest, string language, bool interfaceOnly, List<string> fileHeader, List<string> classHeader = null, List<string> classFields = null, List<string> classProperties = null, List<string> classInnerClasses = null, List<string> classConstructor = null, List<string> classMethods = null, List<string> fileFooter = null )
		{
			// Indentation starts from zero for each generated file; GenCode moves it up and down
			// as lines open and close brackets.
			_tabCount = 0;
			var sb = new StringBuilder();

			// The HTML wrapper depends on fileHeader, so a request without a header yields a bare
			// fragment without html and body tags.
			if ( htmlRequest && fileHeader != null )
			{
				GenCode(ref sb, HtmlHeader, language, htmlRequest, true);
			}

			fileHeader?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));

			// TypeScript files and interface-only output place the inner classes ahead of the
			// class header, so they are not inside the class body; C# classes put them after the
			// fields instead.
			if( language == TS || interfaceOnly )
			{
				classInnerClasses?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));
			}

			classHeader?.ForEach( x => GenCode( ref sb, x, language, htmlRequest, false ) );

			classFields?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));

			// Complement of the earlier test for the two known languages: C# classes nest inner
			// classes inside the class body.
			if ( language == CS && !interfaceOnly )
			{
				classInnerClasses?.ForEach( x => GenCode( ref sb, x, language, htmlRequest, false ) );
			}

			// The remaining sections follow in a fixed order: properties, constructor, methods,
			// footer; null lists are skipped.
			classProperties?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));
			classConstructor?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));
			classMethods?.ForEach(x => GenCode(ref sb, x, language, htmlRequest, false));
			fileFooter?.ForEach( x => GenCode( ref sb, x, language, htmlRequest, false ) );

			if ( htmlRequest && fileHeader != null )
			{
				GenCode(ref sb, HtmlFooter, language, htmlRequest, true);
			}

			// The status is always 200; exceptions thrown while generating propagate to the caller
			// instead of becoming an error response.
			HttpResponseMessage response = new HttpResponseMessage( HttpStatusCode.OK );

			if ( htmlRequest )
			{
				// The HTML body holds the '</br>' line ends and &nbsp; indentation that GenCode
				// built.
				response.Content = new StringContent(sb.ToString());

				response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue( "text/html" );
			}
			else
			{
				// Needed by frontend
				var jsonCode = new JObject();
				// The JSON body is an object with a single "Code" property holding the
				// CRLF-separated text; JObject.ToString escapes its quotes and line breaks.
				jsonCode.Add("Code", sb.ToString());
				response.Content = new StringContent(jsonCode.ToString(), Encoding.UTF8, "application/json");
			}

			return response;
		}

		#region Lines Generators API

		/// <summary>
		/// Start a line of code at the correct indentation level with pending indicators
		/// </summary>
		/// <param name="sb"></param>
		/// <param name="code"></param>
		/// <param name="language"></param>
		/// <param name="htmlRequest"></param>
		/// <param name="skipNormalize"></param>
		public void GenCode( ref StringBuilder sb, string code, string language, bool htmlRequest, bool skipNormalize )
		{
			// Leading whitespace from templates or callers is dropped; indentation is rebuilt from
			// _tabCount only.
			code = code.Trim();

			int beginCount = code.Count( f => isTabStartChar( f ) == true );
			int endCount = code.Count( f => isTabEndChar( f ) == true );

			// Net bracket change of the line, e.g. "foo() {" gives 1, "}" gives -1, "} else {"
			// gives 0 and "{ }" gives 0.
			int result = beginCount - endCount;

			// Closing lines and lines such as "} else {" or "}, {" are written one level out; e.g.
			// at depth 2, "}" is written at depth 1 and the depth stays 1. A negative net moves
			// only one level, however many closers the line holds.
			if ( result < 0 || ( result == 0 && startWith( code, _tabulationEndChar ) && endWith( code, _tabulationStartChar ) ) )
			{
				_tabCount--;
			}

			// Empty lines get no indentation but still get a line break.
			if ( code.Length > 0 )
			{
				int tabSize = 4;

				if ( language == TS )
				{
					tabSize = TypescriptTabSize;
				}

				// E.g. depth 2 with a TypeScript tab size of 2 writes 4 spaces; a negative depth
				// writes none.
				for ( int ii = 0; ii < _tabCount * tabSize; ii++ )
				{
					if ( htmlRequest )
					{
						sb.Append( "&nbsp;" );
					}
					else
					{
						sb.Append( " " );
					}
				}
			}

			// Typescript string uses simple quote
			if ( language == TS )
			{
				// Applies to every quote on the line, so generator code can emit TypeScript
				// strings in either style and the output comes out in one style.
				if ( TypescriptSingleQuote )
				{
					code = code.Replace( "\"", "'" );
				}
				else
				{
					code = code.Replace( "'", "\"" );
				}
			}

			if ( htmlRequest )
			{
				// The HTML wrapper skips escaping; generated code has <, >, double quotes and
				// semicolons replaced by character references so the browser shows them as text.
				// Semicolons are replaced last, and the earlier replacements add none, so nothing
				// is escaped twice.
				if ( !skipNormalize )
				{
					code = code.Replace( "<", "&lt" );
					code = code.Replace( ">", "&gt" );
					code = code.Replace( "\"", "&#34" );
					code = code.Replace( ";", "&#59" );
				}

				// Each HTML line ends with a '</br>' tag instead of a newline.
				sb.Append( $"{code}</br>" );
			}
			else
			{
				// Needed by frontend
				sb.Append( $"{code}\r\n" );
			}

			// Opening lines raise the depth after they are written, so "if (x) {" stays at the
			// current level and the lines after it move in one level; for "} else {" the decrement
			// made before writing is undone here.
			if ( result > 0 || ( result == 0 && startWith( code, _tabulationEndChar ) && endWith( code, _tabulationStartChar ) ) )
			{
				_tabCount++;
			}
		}

		/// <summary>
		/// Membership tests against the bracket lists, used by GenCode to count openers and
		/// closers.
		/// </summary>
		private bool isTabStartChar( char c )
		{
			return _tabulationStartChar.Contains( c );
		}
		private bool isTabEndChar( char c )
		{
			return _tabulationEndChar.Contains( c );
		}

		/// <summary>
		/// True only when the first character is in lst; null and empty strings give false.
		/// </summary>
		private bool startWith( string data, List<char> lst )
		{
			if ( string.IsNullOrEmpty( data ) )
			{
				return false;
			}

			foreach ( var tab in lst )
			{
				if ( data[0] == tab )
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Same test on the last character; null and empty strings give false.
		/// </summary>
		private bool endWith( string data, List<char> lst )
		{
			if ( string.IsNullOrEmpty( data ) )
			{
				return false;
			}

			foreach ( var tab in lst )
			{
				if ( data[data.Length - 1] == tab )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Remove plurial declaration of a class
		/// </summary>
		/// <param name="className"></param>
		/// <returns></returns>
		public string RemovePlural( string className )
		{
			// Names ending in "ss", "ies", "Trails" or "Status" are returned unchanged, e.g.
			// "Address", "Policies" and "Status". A null name throws NullReferenceException here.
			if( className.EndsWith( "ss" ) )
			{
				return className;
			}
			else if ( className.EndsWith( "ies" ) )
			{
				return className;
			}
			else if ( className.EndsWith( "Trails" ) )
			{
				return className;
			}
			else if ( className.EndsWith( "Status" ) )
			{
				return className;
			}

			// TrimEnd removes every trailing 's', e.g. "Users" becomes "User" and "Items" becomes
			// "Item".
			return className.TrimEnd( 's' );
		}

		/// <summary>
		/// Normalize naming of a property to reflect the language naming rule
		/// </summary>
		/// <param name="data"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public string Normalize( string data, string language )
		{
			// TypeScript members are camelCase and C# members PascalCase, e.g. "userId" and
			// "UserId"; any language other than TS gets the C# form, and for it an empty name
			// throws in ToUpperFirstChar.
			if ( language == TS )
			{
				return ToLowerFirstChar( data );
			}
			else
			{
				return ToUpperFirstChar( data );
			}
		}

		/// <summary>
		/// Add a region is supported by language
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="begin"></param>
		/// <param name="regionName"></param>
		/// <param name="language"></param>
		public void AddRegion( List<string> lines, bool begin, string regionName, string language )
		{
			// A null or empty region name adds nothing.
			if( !string.IsNullOrEmpty( regionName ) )
			{
				GenEnterCodeIfMissing( lines, language );

				var line = "";

				// TypeScript has no #region directive, so the marker is placed inside a line
				// comment, e.g. "// #region Methods".
				if ( language == TS )
				{
					line += "// ";
				}

				if ( begin )
				{
					line += "#region " + regionName;
				}
				else
				{
					line += "#endregion " + regionName;
				}

				// A blank line follows both the opening and the closing marker.
				lines.Add( line );
				lines.Add( "" );
			}
		}

		/// <summary>
		/// Get the name of a type in the generated language
		/// </summary>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public virtual string GetTypeName( Type classType, string language )
		{
			bool isArray;
			string subType;
			string subType2;
			string defaultValue;
			bool nullable;

			// Discards the extra outputs; skipInner is false, so this overload also records
			// RestParameter types in _restParameterInnerClasses.
			return GetTypeName( classType, language, false, out isArray, out subType, out subType2, out defaultValue, out nullable );
		}

		/// <summary>
		/// Get the name of a type in the generated language, with its array information and default value
		/// </summary>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <param name="skipInner"></param>
		/// <param name="isArray"></param>
		/// <param name="arraySubType"></param>
		/// <param name="arraySubType2"></param>
		/// <param name="defaultValue"></param>
		/// <param name="isNullable"></param>
		/// <returns></returns>
		public virtual string GetTypeName( Type classType, string language, bool skipInner, out bool isArray, out string arraySubType, out string arraySubType2, out string defaultValue, out bool isNullable )
		{
			// Values returned when no branch overrides them: not an array, no element types, a
			// "null" default and not nullable.
			isArray = false;
			arraySubType = "";
			arraySubType2 = "";
			defaultValue = "null";
			isNullable = false;

			string typeName;

			// A null type maps to the literal "null".
			if ( classType == null )
			{
				typeName = "null";
			}
			else if ( classType.IsSubclassOf( typeof( RestParameter ) ) )
			{
				// Derives the class name from the CLR name, e.g. "GetUsersApiParam": removing
				// "Api" gives "GetUsersParam", removing "Get" gives "UsersParam", trimming "Param"
				// gives "Users", and RemovePlural gives "User". Replace removes every occurrence,
				// not just a prefix, and is case-sensitive.
				string className = ToUpperFirstChar( classType.Name.Replace( "Api", "" ) );
				className = className.Replace( "Put", "" ).Replace( "Post", "" ).Replace( "Get", "" );

				if ( className.EndsWith( "Param" ) )
				{
					className = className.Substring( 0, className.Length - "Param".Length );
				}

				className = RemovePlural( className );

				// skipInner only keeps this type itself from being registered; its members are
				// still walked below and registered through the short overload.
				if ( !skipInner )
				{
					try
					{
						// The instance is discarded; creation acts as a check, and a type whose
						// construction throws is not registered, the exception being swallowed.
						Activator.CreateInstance( classType );

						// Deduplication is by derived name and ignores case, so two types that
						// reduce to the same name keep only the first one registered.
						if ( !_restParameterInnerClasses.Any( x => x.Key.ToLower() == className.ToLower() ) )
						{
							_restParameterInnerClasses.Insert( 0, new KeyValuePair<string, Type>( className, classType ) );
						}
					}
					catch ( Exception )
					{
					}
				}

				// Walks the type's registered properties and relations so that RestParameter types
				// reachable from it are registered too; only direct self-references are skipped.
				// The lookups use RestParameter's static registries, and a type missing from the
				// property registry is not walked.
				var properties = RestParameter.RestParameterInstancesProperties.FirstOrDefault( x => x.Key == classType ).Value;

				if ( properties != null )
				{
					foreach ( var property in properties )
					{
						var propertyType = property.PropertyInfo.PropertyType;

						if ( propertyType != classType )
						{
							if ( propertyType.IsSubclassOf( typeof( RestParameter ) ) )
							{
								// Recursive call through the short overload: registers the nested
								// type and walks its members in turn.
								GetTypeName( propertyType, language );
							}

							// Only the first generic argument is examined, e.g. T of List<T>.
							if ( propertyType.IsGenericType && propertyType.GenericTypeArguments[0].IsSubclassOf( typeof( RestParameter ) ) )
							{
								if ( propertyType.GenericTypeArguments[0] != classType )
								{
									GetTypeName( propertyType.GenericTypeArguments[0], language );
								}
							}
						}
					}

					// Relation methods contribute their body types and, for GET relations, their
					// result types.
					var methods = RestParameter.RestParameterInstancesMethods.FirstOrDefault( x => x.Key == classType ).Value;

					if ( methods != null )
					{
						foreach ( var relation in methods )
						{
							foreach ( var method in relation.Value )
							{
								if ( method.Value.Attribute.BodyType != null && method.Value.Attribute.BodyType.IsSubclassOf( typeof( RestParameter ) ) )
								{
									GetTypeName( method.Value.Attribute.BodyType, language );
								}

								GetRelationAttribute getRelationAttr = method.Value.Attribute as GetRelationAttribute;
								if ( getRelationAttr != null )
								{
									if ( getRelationAttr.ResultType != null && getRelationAttr.ResultType.IsSubclassOf( typeof( RestParameter ) ) )
									{
										GetTypeName( getRelationAttr.ResultType, language );
									}
								}
							}
						}
					}
				}

				// RestParameter types default to a constructor call, e.g. "new User()", in both
				// languages.
				defaultValue = "new " + className + "()";
				typeName = className;
			}
			else
			{
				// RestOrderedFieldParam subclasses are treated as JObject below, so they are named
				// "FieldObject" with a FieldObject default.
				if ( classType.IsSubclassOf( typeof( RestOrderedFieldParam ) ) )
				{
					defaultValue = "new FieldObject()";
					classType = typeof( JObject );
				}

				// Nullable<T> is unwrapped and reported through isNullable; e.g. int? becomes int
				// with isNullable true, giving "int?" in C# and "number" in TypeScript.
				if ( Nullable.GetUnderlyingType( classType ) != null )
				{
					isNullable = true;
					classType = Nullable.GetUnderlyingType( classType );
				}

				// C# mapping; checks run top to bottom, so the exact-type cases win before the
				// generic, enum and class fallbacks.
				if ( language == CS )
				{
					if ( classType == typeof( string ) )
					{
						// The default here is an empty string, not a string literal; callers that
						// need a literal supply their own.
						defaultValue = "";
						typeName = "string";
					}
					else if ( classType == typeof( int ) )
					{
						defaultValue = "0";
						typeName = isNullable ? "int?" : "int";
					}
					else if ( classType == typeof( bool ) )
					{
						defaultValue = "false";
						typeName = isNullable ? "bool?" : "bool";
					}
					else if ( classType == typeof( byte ) )
					{
						defaultValue = "0";
						typeName = isNullable ? "byte?" : "byte";
					}
					else if ( classType == typeof( Guid ) )
					{
						defaultValue = "System.Guid.Empty";
						typeName = isNullable ? "Guid?" : "Guid";
					}
					else if ( classType == typeof( double ) )
					{
						defaultValue = "0.0";
						typeName = isNullable ? "double?" : "double";
					}
					else if ( classType == typeof( byte[] ) )
					{
						defaultValue = "new byte[]()";
						typeName = "byte[]";
					}
					else if ( classType == typeof( JObject ) )
					{
						defaultValue = "new FieldObject()";
						typeName = "FieldObject";
					}
					else if ( classType == typeof( DateTime ) )
					{
						defaultValue = "DateTime.MinValue";
						typeName = isNullable ? "DateTime?" : "DateTime";
					}
					else if ( classType.IsGenericType )
					{
						// Any other generic type is treated as a collection: one argument gives
						// IList<T>, two give IDictionary<K, V>, e.g. IList<IUser>. Element names
						// go through GetInterfaceSafeTypeName, so RestParameter elements appear as
						// their I-prefixed interfaces, and dictionaries keep the "null" default.
						isArray = true;
						arraySubType = GetInterfaceSafeTypeName( classType.GenericTypeArguments[0], language, skipInner );

						if ( classType.GenericTypeArguments.Count() == 2 )
						{
							arraySubType2 = GetInterfaceSafeTypeName( classType.GenericTypeArguments[1], language, skipInner );
							typeName = $"IDictionary<{arraySubType}, {arraySubType2}>";
						}
						else
						{
							defaultValue = "new List<" + arraySubType + ">";
							typeName = "IList<" + arraySubType + ">";
						}
					}
					else if ( classType.IsEnum || classType == typeof( string ) || classType == typeof( System.Enum ) )
					{
						// Enums and System.Enum map to string with an empty-string default.
						defaultValue = "\"\"";
						typeName = "string";
					}
					else if ( classType == typeof( IPAddress ) )
					{
						defaultValue = "\"\"";
						typeName = "string";
					}
					else if ( classType.IsClass )
					{
						// Other classes keep their CLR name with every "Api" removed, and a null
						// default.
						defaultValue = "null";
						typeName = classType.Name.Replace( "Api", "" );
					}
					else
					{
						// Remaining value types use the last segment of the full name, e.g.
						// System.Int64 gives "Int64", keeping the "null" default.
						typeName = classType.ToString().Split( '.' ).Last();
					}
				}
				else
				{
					// TypeScript mapping; Guid becomes IGuid with SafeGuid.EMPTY as default.
					if ( classType == typeof( string ) )
					{
						defaultValue = "''";
						typeName = "string";
					}
					else if ( classType == typeof( Guid ) )
					{
						defaultValue = "SafeGuid.EMPTY";
						typeName = "IGuid";
					}
					else if ( classType == typeof( List<string> ) || classType == typeof( List<IPAddress> ) )
					{
						// Lists of strings and of IPAddress both become
						// ObservableCollection<string>, in line with IPAddress mapping to string.
						defaultValue = "new ObservableCollection<string>()";
						isArray = true;
						arraySubType = "string";
						typeName = "ObservableCollection<string>";
					}
					else if ( classType == typeof( List<Guid> ) )
					{
						defaultValue = "new ObservableCollection<IGuid>()";
						isArray = true;
						arraySubType = "IGuid";
						typeName = "ObservableCollection<IGuid>";
					}
					else if ( classType == typeof( List<object> ) )
					{
						defaultValue = "new ObservableCollection<any>()";
						isArray = true;
						arraySubType = "any";
						typeName = "ObservableCollection<any>";
					}
					else if ( classType == typeof( int? ) )
					{
						defaultValue = "0";
						typeName = "number";
					}
					else if ( classType == typeof( bool? ) )
					{
						defaultValue = "false";
						typeName = "boolean";
					}
					else if ( classType == typeof( bool ) )
					{
						defaultValue = "false";
						typeName = "boolean";
					}
					else if ( classType == typeof( byte[] ) )
					{
						defaultValue = "''";
						typeName = "string";
					}
					else if ( classType == typeof( JObject ) )
					{
						defaultValue = "new FieldObject()";
						typeName = "FieldObject";
					}
					else if ( classType == typeof( JArray ) )
					{
						isArray = true;
						arraySubType = "any";
						defaultValue = "new ObservableCollection<any>()";
						typeName = "ObservableCollection<any>";
					}
					else if ( classType == typeof( DateTime ) )
					{
						defaultValue = "new Date()";
						typeName = "Date";
					}
					else if ( classType == typeof( IPAddress ) )
					{
						defaultValue = "''";
						typeName = "string";
					}
					else if ( classType.IsGenericType )
					{
						// Collections: one argument gives ObservableCollection<T>, two give Map<K,
						// V>; a map keyed by IGuid defaults to a GuidMap, e.g. Dictionary<Guid,
						// int> gives type "Map<IGuid, number>" with default "new
						// GuidMap<number>()". Element types are always resolved with skipInner
						// false here.
						isArray = true;
						arraySubType = GetInterfaceSafeTypeName( classType.GenericTypeArguments[0], language, false );

						if ( classType.GetGenericArguments().Length == 2 )
						{
							arraySubType2 = GetInterfaceSafeTypeName( classType.GenericTypeArguments[1], language, false );

							if ( arraySubType != "IGuid" )
							{
								defaultValue = $"new Map<{arraySubType}, {arraySubType2}>()";
							}
							else
							{
								defaultValue = "new GuidMap<" + arraySubType2 + ">()";
							}

							typeName = $"Map<{arraySubType}, {arraySubType2}>";
						}
						else
						{
							defaultValue = "new ObservableCollection<" + arraySubType + ">()";
							typeName = "ObservableCollection<" + arraySubType + ">";
						}
					}
					else if ( classType.IsEnum || classType == typeof( string ) || classType == typeof( Guid ) || classType == typeof( System.Enum ) )
					{
						defaultValue = "''";
						typeName = "string";
					}
					else if ( classType == typeof( object ) )
					{
						// object maps to any.
						defaultValue = "null";
						typeName = "any";
					}
					else if ( classType.IsClass )
					{
						// Classes keep their name with "Api" removed and the "null" default set at
						// the start.
						typeName = classType.Name.Replace( "Api", "" );
					}
					else if ( classType.IsInterface )
					{
						defaultValue = "null";
						typeName = classType.Name;
					}
					else
					{
						// What is left, numeric value types such as int, double, byte or long,
						// becomes number with default 0.
						defaultValue = "0";
						typeName = "number";
					}
				}
			}

			return typeName;
		}

		/// <summary>
		/// Get the name of a type, prefixed as an interface when it is a field object
		/// </summary>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <param name="skipInner"></param>
		/// <returns></returns>
		public string GetInterfaceSafeTypeName( Type classType, string language, bool skipInner = false )
		{
			bool isArray;
			string subType;
			string subType2;
			string defaultValue;
			bool nullable;

			var typeName = GetTypeName( classType, language, skipInner, out isArray, out subType, out subType2, out defaultValue, out nullable );

			// Field-object types get an "I" prefix: a RestParameter named "User" becomes "IUser",
			// JObject becomes "IFieldObject", and FieldObject subclasses likewise; value types and
			// Nullable<T> keep their name.
			if ( classType != null )
			{
				if ( classType.IsSubclassOf( typeof( RestParameter ) ) || classType == typeof( JObject ) || classType.IsSubclassOf( typeof( FieldObject ) ) )
				{
					typeName = "I" + typeName;
				}
			}

			return typeName;
		}

		/// <summary>
		/// Generate a fieldObject property
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="propType"></param>
		/// <param name="propName"></param>
		/// <param name="language"></param>
		/// <param name="interfaceOnly"></param>
		/// <param name="forceNullable"></param>
		public void GenerateProperty( List<string> lines, Type propType, string propName, string language, bool interfaceOnly, bool forceNullable )
		{
			// Interface members carry no access modifier.
			var prefix = interfaceOnly ? "" : "public ";
			// The name is cased for the target language first, e.g. "UserId" becomes "userId" in
			// TypeScript.
			propName = Normalize( propName, language );

			string typeName;
			string defaultValue;
			bool isArray;
			string subType;
			string subType2;
			bool nullable;

			typeName = GetTypeName( propType, language, false, out isArray, out subType, out subType2, out defaultValue, out nullable );

			if ( language == CS )
			{
				// Non-nullable generics are collections; Nullable<T> is excluded because it is
				// generic too.
				if ( propType.IsGenericType && Nullable.GetUnderlyingType( propType ) == null )
				{
					if ( propType.GenericTypeArguments.Count() == 1 )
					{
						var subTypeName = GetInterfaceSafeTypeName( propType.GenericTypeArguments[0], language, false );

						// Class members get a protected setter and an empty collection, e.g.
						// "public List<IUser> Users { get; protected set; } = new List<IUser>();";
						// interface members are get-only.
						if( !interfaceOnly )
						{
							lines.Add( $"{prefix}List<{subTypeName}> {propName} {{ get; protected set; }} = new List<{subTypeName}>();" );
						}
						else
						{
							lines.Add( $"{prefix}List<{subTypeName}> {propName} {{ get; }}" );
						}
					}
					else
					{
						// Treated as a dictionary; only the first two type arguments are read.
						var subTypeName = GetInterfaceSafeTypeName( propType.GenericTypeArguments[0], language, false );
						var subType2Name = GetInterfaceSafeTypeName( propType.GenericTypeArguments[1], language, false );

						if( !interfaceOnly )
						{
							lines.Add( $"{prefix}Dictionary<{subTypeName},{subType2Name}> {propName} {{ get; protected set; }} = new Dictionary<{subTypeName},{subType2Name}>();" );
						}
						else
						{
							lines.Add( $"{prefix}Dictionary<{subTypeName},{subType2Name}> {propName} {{ get; }}" );
						}
					}
				}
				else if ( propType == typeof( string ) )
				{
					lines.Add( prefix + "string " + propName + " { get; set; }" );
				}
				else if ( propType.BaseType == typeof( System.Enum ) )
				{
					// Enum properties are declared as string, with the enum's name in a trailing
					// comment.
					lines.Add( $"{prefix}string {propName} {{ get; set; }} // {propType.Name}" );
				}
				else if ( IsFieldObject( propType ) )
				{
					// Field objects are typed by their interface, e.g. "public IUser Owner { get;
					// set; }".
					lines.Add( $"{prefix}I{typeName} {propName} {{ get; set; }}" );
				}
				else
				{
					// forceNullable appends "?" to the type, e.g. "public int? Count { get; set;
					// }".
					if ( forceNullable )
					{
						lines.Add( $"{prefix}{typeName}? {propName} {{ get; set; }}" );
					}
					else
					{
						lines.Add( $"{prefix}{typeName} {propName} {{ get; set; }}" );
					}
				}
			}
			else
			{
				// A TypeScript property named like its own type gets a "Value" suffix, e.g. an int
				// property "Number" normalizes to "number", equal to its type, and becomes
				// "numberValue".
				if ( typeName == propName )
				{
					propName = propName + "Value";
				}

				if ( propType.IsGenericType && Nullable.GetUnderlyingType( propType ) == null )
				{
					if ( propType.GenericTypeArguments.Count() == 1 )
					{
						// Set elements use the plain type name, not the I-prefixed one; IGuid
						// elements get a GuidSet instead.
						var subTypeName = GetTypeName( propType.GenericTypeArguments[0], language );

						if ( subTypeName != "IGuid" )
						{
							if( !interfaceOnly )
							{
								// Class members are initialized with an empty Set, e.g. "public
								// tags = new Set<string>();"; interface members only declare the
								// type.
								lines.Add( $"{prefix}{propName} = new Set<{subTypeName}>();" );
							}
							else
							{
								lines.Add( $"{prefix}{propName}: Set<{subTypeName}>;" );
							}
						}
						else
						{
							if( !interfaceOnly )
							{
								lines.Add( prefix + propName + " = new GuidSet();" );
							}
							else
							{
								lines.Add( prefix + propName + ": Set<IGuid>;" );
							}
						}
					}
					else
					{
						// Map keys and values use I-prefixed names; IGuid keys get a GuidMap.
						var subTypeName = GetInterfaceSafeTypeName( propType.GenericTypeArguments[0], language, false );
						var subType2Name = GetInterfaceSafeTypeName( propType.GenericTypeArguments[1], language, false );

						if ( subTypeName != "IGuid" )
						{
							if( !interfaceOnly )
							{
								lines.Add( $"{prefix}{propName} = new Map<{subTypeName},{subType2Name}>();" );
							}
							else
							{
								lines.Add( $"{prefix}{propName}:  Map<{subTypeName},{subType2Name}>;" );
							}
						}
						else
						{
							if( !interfaceOnly )
							{
								lines.Add( $"{prefix}{propName} = new GuidMap<{subType2Name}>();" );
							}
							else
							{
								lines.Add( $"{prefix}{propName}: Map<IGuid,{subType2Name}>;" );
							}
						}
					}
				}
				else if ( propType.BaseType == typeof( System.Enum ) )
				{
					// TypeScript enums are strings too; forceNullable allows undefined instead of
					// a default.
					if ( forceNullable )
					{
						lines.Add( prefix + propName + ": string | undefined; // " + propType.Name );
					}
					else
					{
						if( !interfaceOnly )
						{
							if ( TypescriptSingleQuote )
							{
								lines.Add( prefix + propName + " = ''; // " + propType.Name );
							}
							else
							{
								lines.Add( prefix + propName + " = \"\"; // " + propType.Name );
							}
						}
						else
						{
							lines.Add( prefix + propName + ": string; // " + propType.Name );
						}
					}
				}
				else if ( IsFieldObject( propType ) )
				{
					// Field objects get no initializer and may be undefined.
					lines.Add( $"{prefix}{propName}: {typeName} | undefined;" );
				}
				else
				{
					if ( forceNullable )
					{
						lines.Add( $"{prefix}{propName}: {typeName} | undefined;" );
					}
					else
					{
						if( !interfaceOnly )
						{
							// Class members are initialized with the default from GetTypeName,
							// e.g. "public count = 0;" or "public created = new Date();".
							string defaultValueStr = defaultValue.ToString();

							// An empty default becomes an empty string literal in the configured
							// quote style.
							if( string.IsNullOrEmpty( defaultValueStr ) )
							{
								if ( TypescriptSingleQuote )
								{
									defaultValueStr = "''";
								}
								else
								{
									defaultValueStr = "\"\"";
								}
							}

							lines.Add( $"{prefix}{propName} = {defaultValueStr};" );
						}
						else
						{
							lines.Add( $"{prefix}{propName}: {typeName};" );
						}
					}
				}
			}
		}

		/// <summary>
		/// Generate a fieldObject property interface only
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="propType"></param>
		/// <param name="propName"></param>
		/// <param name="language"></param>
		/// <param name="get"></param>
		/// <param name="set"></param>
		public void GenerateFieldObjectPropertyInterface( List<string> lines, Type propType, string propName, string language, bool get, bool set )
		{
			// Uses the short GetTypeName, so RestParameter property types are registered as inner
			// classes.
			var typeName = GetTypeName( propType, language );

			// A property named like its type gets "Value" appended, e.g. a C# property "Address"
			// of a type named "Address" becomes "AddressValue".
			if ( typeName == Normalize( propName, language ) )
			{
				propName = propName + "Value";
			}

			// Field-object types become their interface names, e.g. "IAddress".
			if ( IsFieldObject( propType ) )
			{
				typeName = "I" + typeName;
			}

			if ( language == CS )
			{
				StringBuilder builder = new StringBuilder();

				// E.g. with get and set: "IAddress AddressValue { get; set; }"; with neither flag
				// the accessor list is empty.
				builder.Append( $"{typeName} {propName} {{" );
				if ( get )
				{
					builder.Append( " get;" );
				}

				if ( set )
				{
					builder.Append( " set;" );
				}

				builder.Append( " }" );

				lines.Add( builder.ToString() );
			}
			else
			{
				// TypeScript: read-write members are plain declarations, get-only members are
				// readonly and set-only members produce nothing; Nullable<T> types add "| null".
				if ( get && set )
				{
					if ( Nullable.GetUnderlyingType( propType ) != null )
					{
						lines.Add( ToLowerFirstChar( propName ) + ": " + typeName + " | null;" );
					}
					else
					{
						lines.Add( ToLowerFirstChar( propName ) + ": " + typeName + ";" );
					}
				}
				else if ( get )
				{
					if ( Nullable.GetUnderlyingType( propType ) != null )
					{
						lines.Add( $"readonly {ToLowerFirstChar( propName )}: {typeName} | null;" );
					}
					else
					{
						lines.Add( $"readonly {ToLowerFirstChar( propName )}: {typeName};" );
					}
				}
			}
		}

		/// <summary>
		/// Generate a fieldObject property, getter and setter usage schema
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="ownerType"></param>
		/// <param name="propType"></param>
		/// <param name="propName"></param>
		/// <param name="language"></param>
		/// <param name="get"></param>
		/// <param name="set"></param>
		/// <param name="generateFieldAttribute"></param>
		/// <param name="extraTSGetParameters"></param>
		public void GenerateFieldObjectProperty( List<string> lines, Type ownerType, Type propType, string propName, string language, bool get, bool set, bool generateFieldAttribute, string extraTSGetParameters )
		{
			string typeName;
			string genericType;
			bool isArray;
			string defaultValue;
			string subType2;
			bool nullable;

			// genericType receives the first element type name and subType2 the second, both in
			// their I-prefixed form where that applies.
			typeName = GetTypeName( propType, language, false, out isArray, out genericType, out subType2, out defaultValue, out nullable );
			// propName stays the wire name used in the Field attribute and the TypeScript key;
			// only the member name gets the "Value" suffix.
			string specifiedPropName = propName;

			//Enforce that there is only one capital letter case
			if ( typeName == Normalize( propName, language ) )
			{
				specifiedPropName = specifiedPropName + "Value";
			}

			if ( language == CS )
			{
				// E.g. [Field("UserId")] binds the generated C# property to the "UserId" field.
				if ( generateFieldAttribute )
				{
					lines.Add( "[Field(\"" + propName + "\")]" );
				}

				// byte[] values are stored in the field as base64 strings and decoded on read; the
				// setter further down encodes them.
				if ( typeName == "byte[]" )
				{
					lines.Add( "public " + typeName + " " + specifiedPropName );
					lines.Add( "{" );
					lines.Add( "get" );
					lines.Add( "{" );
					lines.Add( "var output = GetField();" );
					lines.Add( "return Convert.FromBase64String(output);" );
					lines.Add( "}" );
				}
				else if ( typeName != "string" )
				{
					// One type argument reads an array, or for field-object elements
					// GetFieldObjectArray<Class, Interface>; two read a dictionary. E.g.
					// List<UserParam> gives "get { return GetFieldObjectArray<User, IUser>(); }".
					if ( isArray )
					{
						lines.Add( "public " + typeName + " " + specifiedPropName );
						lines.Add( "{" );
						if ( propType.GetGenericArguments().Count() == 1 )
						{
							if ( IsFieldObject( propType.GetGenericArguments()[0] ) )
							{
								var subtype = GetTypeName( propType.GetGenericArguments()[0], language );
								lines.Add( $"get {{ return GetFieldObjectArray<{subtype}, {genericType}>(); }}" );
							}
							else
							{
								lines.Add( "get { return GetFieldArray<" + genericType + ">(); }" );
							}
						}
						else
						{
							if ( IsFieldObject( propType.GetGenericArguments()[1] ) )
							{
								var subtype2 = GetTypeName( propType.GetGenericArguments()[1], language );
								lines.Add( $"get {{ return GetFieldObjectDictionary<{genericType}, {subtype2}, {subType2}>(); }}" );
							}
							else
							{
								lines.Add( $"get {{ return GetFieldDictionary<{genericType}, {subType2}>(); }}" );
							}
						}
					}
					else if ( IsFieldObject( propType ) )
					{
						// A field-object property is exposed as its interface and read with
						// GetFieldObject<User, IUser>.
						lines.Add( "public I" + typeName + " " + specifiedPropName );
						lines.Add( "{" );
						lines.Add( $"get {{ return GetFieldObject<{typeName}, I{typeName}>(); }}" );
					}
					else
					{
						// Scalars read through GetField<T>, e.g. GetField<int>().
						lines.Add( "public " + typeName + " " + specifiedPropName );
						lines.Add( "{" );
						lines.Add( "get { return GetField<" + typeName + ">(); }" );
					}
				}
				else
				{
					// Strings use the non-generic GetField().
					lines.Add( "public " + typeName + " " + specifiedPropName );
					lines.Add( "{" );
					if ( isArray )
					{
						lines.Add( "get { return GetFieldArray(); }" );
					}
					else
					{
						lines.Add( "get { return GetField(); }" );
					}
				}
				// Without set the property is read-only; the brace added after this block closes
				// it in both cases.
				if ( set )
				{
					if ( typeName == "byte[]" )
					{
						lines.Add( "set" );
						lines.Add( "{" );
						lines.Add( "string output = Convert.ToBase64String(value);" );
						lines.Add( "SetField(output);" );
						lines.Add( "}" );
					}
					else if ( typeName != "string" )
					{
						if ( isArray )
						{
							if ( propType.GetGenericArguments().Count() == 1 )
							{
								lines.Add( "set { SetFieldArray(value); }" );
							}
							else
							{
								lines.Add( "set { SetFieldDictionary(value); }" );
							}
						}
						else if ( IsFieldObject( propType ) )
						{
							lines.Add( "set { SetFieldObject(value); }" );
						}
						else
						{
							lines.Add( "set { SetField(value); }" );
						}
					}
					else
					{
						lines.Add( "set { SetField(value); }" );
					}
				}

				// Closes the property opened with "{" in whichever getter branch ran.
				lines.Add( "}" );
			}
			else
			{
				// The field key expression comes from GeneratePropNameString, by default the
				// quoted wire name such as 'UserId'; extraTSGetParameters is appended right after
				// it, so when non-empty it must start with a comma.
				var prefix = GeneratePropNameString( ownerType, propName );

				// Each TypeScript accessor pair is preceded by a comment naming the wire field.
				lines.Add( "// " + propName );

				if ( get )
				{
					if ( isArray )
					{
						lines.Add( $"public get {ToLowerFirstChar( specifiedPropName )}(): {typeName} {{" );
						// argType is the plain element type name for generics; for non-generic
						// arrays such as JArray it is the element type from GetTypeName, "any".
						var argType = propType.IsGenericType ? GetTypeName( propType.GenericTypeArguments[0], language ) : genericType;

						if ( !propType.IsGenericType )
						{
							lines.Add( $"return this.getFieldArray<{argType}>({prefix}{extraTSGetParameters});" );
						}
						else if ( propType.GetGenericArguments().Count() == 1 )
						{
							if ( IsFieldObject( propType.GetGenericArguments()[0] ) )
							{
								lines.Add( $"return this.getFieldObjectArray<{argType}, I{argType}>({argType}, {prefix}{extraTSGetParameters});" );
							}
							else if ( typeName == "ObservableCollection<IGuid>" )
							{
								lines.Add( "return this.getFieldArrayGuid(" + prefix + extraTSGetParameters + ");" );
							}
							else
							{
								lines.Add( $"return this.getFieldArray<{argType}>({prefix}{extraTSGetParameters});" );
							}
						}
						else
						{
							// Dictionaries pass the key type name as a string after the extra
							// arguments, with undefined filling the slot when there are none; e.g.
							// Dictionary<Guid, int> named "Scores" gives return
							// this.getFieldDictionary('Scores', undefined, "IGuid"); and GenCode
							// converts the double quotes when single quotes are configured.
							var subarray1 = argType;
							argType = GetTypeName( propType.GenericTypeArguments[1], language );

							string extraParam;

							if ( string.IsNullOrEmpty( extraTSGetParameters ) )
							{
								extraParam = ", undefined, \"" + subarray1 + "\"";
							}
							else
							{
								extraParam = extraTSGetParameters + ", \"" + subarray1 + "\"";
							}

							if ( IsFieldObject( propType.GetGenericArguments()[1] ) )
								lines.Add( $"return this.getFieldObjectDictionary<{subarray1}, {argType}, I{argType}>({argType}, {prefix}{extraParam});" );
							else
								lines.Add( "return this.getFieldDictionary(" + prefix + extraParam + ");" );
						}
					}
						
					else if ( IsFieldObject( propType ) )
					{
						// Field objects are exposed by their interface and built from the class
						// passed as an argument, e.g. getFieldObject<User, IUser>(User, 'Owner').
						lines.Add( $"public get {ToLowerFirstChar( specifiedPropName )}(): I{typeName} {{" );
						lines.Add( $"return this.getFieldObject<{typeName}, I{typeName}>({typeName}, {prefix}{extraTSGetParameters});" );
					}
					else
					{
						// Nullable<T> properties return "T | null" and use the nullable accessors;
						// IGuid and Date have dedicated accessors.
						if ( nullable )
						{
							lines.Add( $"public get {ToLowerFirstChar( specifiedPropName )}(): {typeName} | null {{" );
						}
						else
						{
							lines.Add( $"public get {ToLowerFirstChar( specifiedPropName )}(): {typeName} {{" );
						}
						if ( typeName == "IGuid" )
						{
							if ( nullable )
							{
								lines.Add( "return this.getNullableFieldGuid(" + prefix + extraTSGetParameters + ");" );
							}
							else
							{
								lines.Add( "return this.getFieldGuid(" + prefix + extraTSGetParameters + ");" );
							}
						}
						else if ( typeName == "Date" )
						{
							if ( nullable )
							{
								lines.Add( "return this.getNullableFieldDate(" + prefix + extraTSGetParameters + ");" );
							}
							else
							{
								lines.Add( "return this.getFieldDate(" + prefix + extraTSGetParameters + ");" );
							}
						}
						else
						{
							if ( nullable )
							{
								lines.Add( $"return this.getNullableField<{typeName}>({prefix}{extraTSGetParameters});" );
							}
							else
							{
								lines.Add( $"return this.getField<{typeName}>({prefix}{extraTSGetParameters});" );
							}
						}
					}

					lines.Add( "}" );
				}

				// Setters mirror the getters branch by branch, taking a value of the property
				// type; field-object setters accept the interface type.
				if ( set )
				{
					if ( isArray )
					{
						lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName}) {{" );
						if ( !propType.IsGenericType )
						{
							lines.Add( $"this.setFieldArray<{genericType}>({prefix}, value);" );
						}
						else if ( propType.GetGenericArguments().Count() == 1 )
						{
							if ( IsFieldObject( propType.GetGenericArguments()[0] ) )
							{
								lines.Add( "this.setFieldObjectArray(" + prefix + ", value);" );
							}
							else if ( typeName == "ObservableCollection<IGuid>" )
							{
								lines.Add( "this.setFieldArrayGuid(" + prefix + ", value);" );
							}
							else
							{
								var subarray1 = GetTypeName( propType.GenericTypeArguments[0], language );
								lines.Add( $"this.setFieldArray<{subarray1}>({prefix}, value);" );
							}
						}
						else
						{
							if ( IsFieldObject( propType.GetGenericArguments()[1] ) )
								lines.Add( "this.setFieldObjectDictionary(" + prefix + ", value);" );
							else
								lines.Add( "this.setFieldDictionary(" + prefix + ", value);" );
						}
					}
					else if ( typeName == "IGuid" )
					{
						if ( nullable )
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName} | null) {{" );
							lines.Add( "this.setNullableFieldGuid(" + prefix + ", value);" );
						}
						else
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName}) {{" );
							lines.Add( "this.setFieldGuid(" + prefix + ", value);" );
						}
					}
					else if ( typeName == "Date" )
					{
						if ( nullable )
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName} | null) {{" );
							lines.Add( "this.setNullableFieldDate(" + prefix + ", value);" );
						}
						else
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName}) {{" );
							lines.Add( "this.setFieldDate(" + prefix + ", value);" );
						}
					}
					else if ( IsFieldObject( propType ) )
					{
						lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: I{typeName}) {{" );
						lines.Add( $"this.setFieldObject<I{typeName}>({prefix}, value);" );
					}
					else
					{
						if ( nullable )
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName} | null) {{" );
							lines.Add( $"this.setNullableField<{typeName}>({prefix}, value);" );
						}
						else
						{
							lines.Add( $"public set {ToLowerFirstChar( specifiedPropName )}(value: {typeName}) {{" );
							lines.Add( $"this.setField<{typeName}>({prefix}, value);" );
						}
					}
					lines.Add( "}" );
				}
			}
		}

		/// <summary>
		/// Generate code to initialize property
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="propType"></param>
		/// <param name="propName"></param>
		/// <param name="language"></param>
		public void GenerateFieldObjectPropertyDefault( List<string> lines, Type propType, string propName, string language )
		{
			string typeName;
			string genericType;
			bool isArray;
			string defaultValue;
			string subType2;
			bool nullable;

			// Produces the body lines of the generated InitializeAllFields method: one call per
			// property that stores its default under the wire name.
			typeName = GetTypeName( propType, language, false, out isArray, out genericType, out subType2, out defaultValue, out nullable );
			string specifiedPropName = propName;

			if ( typeName == Normalize( propName, language ) )
			{
				specifiedPropName += "Value";
			}

			if ( language == CS )
			{
				// C# keys are double-quoted wire names.
				var prefix = "\"" + propName + "\"";

				if ( typeName == "byte[]" )
				{
					// byte[] fields start as an empty base64 string.
					lines.Add( "SetField(" + prefix + ", \"\");" );
				}
				else if ( typeName != "string" )
				{
					// Collections start empty, e.g. SetFieldArray("Tags", new List<string>()) or
					// SetFieldDictionary("Scores", new Dictionary<Guid, int>()).
					if ( isArray )
					{
						if ( propType.GetGenericArguments().Count() == 1 )
						lines.Add( $"SetFieldArray({prefix}, new List<{genericType}>());" );
						else
							lines.Add( $"SetFieldDictionary({prefix}, new Dictionary<{genericType}, {subType2}>());" );
					}
					else if ( IsFieldObject( propType ) )
					{
						// Nested field objects are created and initialized before being stored,
						// e.g. var objOwner = new User(); objOwner.InitializeAllFields();
						// SetFieldObject("Owner", objOwner);. The temporary's name is built from
						// the raw wire name.
						lines.Add( $"var obj{propName} = new {typeName}();" );
						lines.Add( "obj" + propName + ".InitializeAllFields();" );
						lines.Add( $"SetFieldObject({prefix}, obj{propName});" );
					}
					else
					{
						// Scalars use the default from GetTypeName, e.g. SetField("Count", 0),
						// SetField("Id", System.Guid.Empty) or SetField("Created",
						// DateTime.MinValue).
						lines.Add( $"SetField({prefix}, {defaultValue});" );
					}
				}
				else
				{
					lines.Add( "SetField(" + prefix + ", \"\");" );
				}
			}
			else
			{
				// TypeScript keys are single-quoted wire names.
				var prefix = "'" + propName + "'";

				// Single-argument collections start empty; IGuid lists use their dedicated setter.
				if ( propType.GetGenericArguments().Count() == 1 && isArray )
				{
					if ( typeName == "ObservableCollection<IGuid>" )
						lines.Add( "this.setFieldArrayGuid(" + prefix + ", new ObservableCollection<IGuid>());" );
					else
						lines.Add( $"this.setFieldArray<{genericType}>({prefix}, new ObservableCollection<{genericType}>());" );
				}
				else if ( IsFieldObject( propType ) )
				{
					lines.Add( $"const obj{propName} = new {typeName}();" );
					lines.Add( "obj" + propName + ".initializeAllFields();" );
					lines.Add( $"this.setFieldObject({prefix}, obj{propName});" );
				}
				else if ( isArray && propType.GetGenericArguments().Length == 2 )
				{
					if ( genericType != "IGuid" )
					{
						lines.Add( $"this.setFieldDictionary({prefix}, new Map<{genericType}, {subType2}>());" );
					}
					else
					{
						lines.Add( $"this.setFieldDictionary({prefix}, new GuidMap<{subType2}>());" );
					}
				}
				else if ( typeName == "IGuid" )
				{
					lines.Add( $"this.setFieldGuid({prefix}, {defaultValue});" );
				}
				else if ( typeName == "Date" )
				{
					lines.Add( $"this.setFieldDate({prefix}, {defaultValue});" );
				}
				else
				{
					// Everything else, e.g. this.setField<boolean>('Active', false); non-generic
					// arrays such as JArray also land here with their ObservableCollection
					// default.
					lines.Add( $"this.setField<{typeName}>({prefix}, {defaultValue});" );
				}
			}
		}

		/// <summary>
		/// Generate methods usage for a fieldObject
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <param name="regionName"></param>
		/// <param name="interfaceOnly"></param>
		public void GenerateFieldObjectMethods( List<string> lines, Type classType, string language, string regionName, bool interfaceOnly )
		{
			// classType must have an entry in RestParameterInstancesMethods; without one methods
			// is null and the loop throws. GenerateRestParameterClass checks this before calling.
			var methods = RestParameter.RestParameterInstancesMethods.FirstOrDefault( x => x.Key == classType ).Value;

			string className = GetTypeName( classType, language );

			// Blank separator line before the methods.
			lines.Add( "" );

			// One relation at a time; each maps HTTP verbs to their dispatch info.
			foreach ( var relation in methods.Values )
			{
				GenerateFieldObjectMethod( lines, classType, language, interfaceOnly, relation );
			}
		}

		/// <summary>
		/// Generate method usage for a fieldObject relation
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <param name="interfaceOnly"></param>
		/// <param name="relation"></param>
		public void GenerateFieldObjectMethod( List<string> lines, Type classType, string language, bool interfaceOnly, SortedDictionary<string, RelationDispatchInfo> relation )
		{
			string className = GetTypeName( classType, language );

			// FirstOrDefault on a dictionary yields a default pair with a null Key when the verb
			// is absent, which the "Key != null" tests below detect; verbs are matched
			// case-insensitively through ToUpper.
			var getMethod = relation.FirstOrDefault( x => x.Key.ToUpper() == "GET" );
			var postMethod = relation.FirstOrDefault( x => x.Key.ToUpper() == "POST" );
			var putMethod = relation.FirstOrDefault( x => x.Key.ToUpper() == "PUT" );
			var delMethod = relation.FirstOrDefault( x => x.Key.ToUpper() == "DELETE" );

			// generateGet is true when a PUT exists and feeds {UPDATEVALUESALLOWED};
			// updateIsReadOnly is true when neither DELETE nor POST exists and feeds {READONLY}.
			// E.g. verbs GET and PUT make both true.
			var generateGet = relation.Any( x => x.Key.ToUpper() == "PUT" );
			var updateIsReadOnly = !relation.Any( x => x.Key.ToUpper() == "DELETE" || x.Key.ToUpper() == "POST" );

			// Registers every declared dependency type in _restParameterInnerClasses through
			// GetTypeName's side effect.
			foreach ( var nextMethod in relation.Values )
			{
				foreach( var next in nextMethod.Attribute.DependenciesType )
				{
					GetTypeName( next, language );
				}
			}

			// A relation with a GET is generated from the GET side only; the POST, PUT and DELETE
			// templates further down are used only for relations without a GET.
			if ( getMethod.Key != null )
			{
				string verb = getMethod.Key.ToUpper();
				string relationName = GetRelationName( getMethod.Value.Attribute, classType, language );
				// The method name comes from the CLR method, e.g. "GetUsersAsync" gives "Users"; a
				// method named just "Get" or "GetAsync" leaves nothing, so the relation name is
				// used.
				string methodName = getMethod.Value.MethodInfo.Name.Replace( "Get", "" ).Replace( "Async", "");

				if( string.IsNullOrEmpty( methodName ) )
				{
					methodName = getMethod.Value.Attribute.Relation;
				}

				GetRelationAttribute getMethodAttr = getMethod.Value.Attribute as GetRelationAttribute;
				// This branch handles relations with a result type that are not entity relations.
				if ( getMethodAttr != null && getMethodAttr.ResultType != null && !getMethodAttr.IsEntityRelation )
				{
					string relationValue = "";

					GetFieldObjectRelationAttribute fromParentAttr = getMethod.Value.Attribute as GetFieldObjectRelationAttribute;
					// Relations reached through a parent field build the path from the object's
					// own key property, e.g. C# $"Owners/{OwnerId}/items" or TypeScript 'Owners/'
					// + this.ownerId + '/items'.
					if ( fromParentAttr != null )
					{
						if ( language == CS )
						{
							relationValue = $"$\"{fromParentAttr.ParentRelationField}/{{{Normalize( fromParentAttr.ParentRelationKey, language )}}}/{relationName}\"";
						}
						else
						{
							relationValue = $"'{fromParentAttr.ParentRelationField}/' + this.{Normalize( fromParentAttr.ParentRelationKey, language )} + '/{relationName}'";
						}
					}
					else
					{
						// Otherwise the relation is a quoted literal; TypeScript output also gets
						// double quotes here, which GenCode converts.
						relationValue = "\"" + relationName + "\"";
					}

					var replacementList = new List<KeyValuePair<string, string>>
					{
						new KeyValuePair<string, string>( "{NAME}", methodName ),
						new KeyValuePair<string, string>( "{READONLY}", updateIsReadOnly.ToString().ToLower() ),
					};

					// The default adds {VALIDFLAGS} as "null" and {CSVALIDFLAGS} as empty; derived
					// generators may add more.
					HandleExtraParams( getMethodAttr, ref replacementList );

					string virtualTxt;

					// For virtual relations, when a POST, PUT or DELETE of the relation is
					// declared in a different class than the GET, the C# method is marked override
					// and no interface member is emitted at all; otherwise it is marked virtual.
					// TypeScript gets neither keyword.
					if ( getMethodAttr.IsVirtual )
					{
						var preverseVirtual = language == CS ? "override " : "";
						virtualTxt = language == CS ? "virtual " : "";

						if ( postMethod.Key != null && postMethod.Value.DeclaringClass != getMethod.Value.DeclaringClass)
						{
							if ( interfaceOnly )
							{
								return;
							}

							replacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", preverseVirtual ) );
						}
						else if( putMethod.Key != null && putMethod.Value.DeclaringClass != getMethod.Value.DeclaringClass )
						{
							if ( interfaceOnly )
							{
								return;
							}

							replacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", preverseVirtual ) );
						}
						else if ( delMethod.Key != null && delMethod.Value.DeclaringClass != getMethod.Value.DeclaringClass)
						{
							if ( interfaceOnly )
							{
								return;
							}

							replacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", preverseVirtual ) );
						}
						else
						{
							replacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", virtualTxt ) );
						}
					}
					else
					{
						replacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", "" ) );
					}

					// The result type is registered by this call; the interface name below is
					// resolved with skipInner set.
					string resultTypeName = GetTypeName( getMethodAttr.ResultType, language );
					string resultInterfaceTypeName = GetInterfaceSafeTypeName( getMethodAttr.ResultType, language, true );

					// A derived generator takes over GET output by returning true from
					// HandleGetGeneration; the default returns false.
					if ( !HandleGetGeneration( getMethodAttr, lines, interfaceOnly, language, replacementList ) )
					{
						// Template names are a base plus suffixes, and GenerateFromResourceContent
						// appends CS or TS; e.g. a C# class-side array relation with a mandatory
						// key uses the section "FieldObjectRelationWithParamCS".
						if ( getMethodAttr.IsArrayResult && getMethodAttr.ResultType.IsSubclassOf( typeof( RestParameter ) ) )
						{
							var resourceName = interfaceOnly ? "FieldObjectRelationInterface" : "FieldObjectRelation";

							replacementList.Add( new KeyValuePair<string, string>( "{UPDATEVALUESALLOWED}", generateGet.ToString().ToLower() ) );
							replacementList.Add( new KeyValuePair<string, string>( "{RESULTTYPENAME}", resultTypeName ) );
							replacementList.Add( new KeyValuePair<string, string>( "{RESULTINTERFACETYPENAME}", resultInterfaceTypeName ) );

							replacementList.Add( new KeyValuePair<string, string>( "{FIELDID}", getMethodAttr.RelationKeyField ) );

							// A mandatory key or a query type turns the relation into a method
							// with parameters; ExtractMethodParameters supplies {FULLPARAMDEF} and
							// a computed {RELATION}.
							if ( getMethodAttr.RelationKeyFieldMandatory || getMethodAttr.QueryType != null )
							{
								resourceName += "WithParam";

								ExtractMethodParameters( getMethodAttr, replacementList, relationName, language );
							}
							else
							{
								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
							}

							GenerateFromResourceContent( lines, resourceName, language, replacementList );
						}
						else if ( getMethodAttr.IsArrayResult && getMethodAttr.ResultType == typeof( JObject )  )
						{
							// Arrays of JObject have their own template; other element types use
							// ListTypeRelation below.
							var resourceName = interfaceOnly ? "ListTypeRelationInterface" : "ListTypeRelationJObject";

							replacementList.Add( new KeyValuePair<string, string>( "{LISTTYPE}", resultInterfaceTypeName ) );

							// With a query-string parameter the generated method takes a value
							// argument appended to the path, e.g. "users?name=" + value.
							if( !string.IsNullOrEmpty( getMethodAttr.QueryStringParam ) )
							{
								replacementList.Add( new KeyValuePair<string, string>( "{QUERYPARAM}", getMethodAttr.QueryStringParam ) );

								resourceName += "WithQuery";

								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", $"\"{relationName}?{getMethodAttr.QueryStringParam}=\" + value" ) );
							}
							else
							{
								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
							}

							GenerateFromResourceContent( lines, resourceName, language, replacementList );
						}
						else if ( getMethodAttr.IsArrayResult )
						{
							var resourceName = interfaceOnly ? "ListTypeRelationInterface" : "ListTypeRelation";

							replacementList.Add( new KeyValuePair<string, string>( "{LISTTYPE}", resultInterfaceTypeName ) );

							if ( !string.IsNullOrEmpty( getMethodAttr.QueryStringParam ) )
							{
								replacementList.Add( new KeyValuePair<string, string>( "{QUERYPARAM}", getMethodAttr.QueryStringParam ) );

								resourceName += "WithQuery";

								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", $"\"{relationName}?{getMethodAttr.QueryStringParam}=\" + value" ) );
							}
							else
							{
								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
							}

							GenerateFromResourceContent( lines, resourceName, language, replacementList );
						}
						// We are getting one restparam (field object) with get
						else if ( getMethodAttr.ResultType.IsSubclassOf( typeof( RestParameter ) ) || getMethodAttr.ResultType == typeof( JObject ) || getMethodAttr.ResultType == typeof( RestParameter ) )
						{
							// Non-streamed single results produce one method per verb present,
							// from the Get, Delete and Add templates; PUT gets no method of its
							// own and only sets {UPDATESUPPORTED}.
							if ( !getMethodAttr.IsOutputStreamed )
							{
								foreach ( var rel in relation )
								{
									// Each verb works on its own copy so verb-specific pairs do
									// not leak into the next template; pairs already in
									// replacementList come first and so take precedence in
									// replacement.
									var secondReplacementList = new List<KeyValuePair<string, string>>( replacementList );

									var resourceName = interfaceOnly ? "DataRelationInterface" : "DataRelation";

									secondReplacementList.Add( new KeyValuePair<string, string>( "{RESULTTYPENAME}", resultTypeName ) );
									secondReplacementList.Add( new KeyValuePair<string, string>( "{RESULTINTERFACETYPENAME}", resultInterfaceTypeName ) );
									secondReplacementList.Add( new KeyValuePair<string, string>( "{VIRTUAL}", "" ) );
									secondReplacementList.Add( new KeyValuePair<string, string>( "{VALIDFLAGS}", "null" ) );

									if( relation.Any( x => x.Key.ToUpper() == "PUT" ) )
									{
										secondReplacementList.Add( new KeyValuePair<string, string>( "{UPDATESUPPORTED}", "true" ) );
									}
									else
									{
										secondReplacementList.Add( new KeyValuePair<string, string>( "{UPDATESUPPORTED}", "false" ) );
									}

									switch ( rel.Key.ToUpper() )
									{
										case "GET":
											resourceName += "Get";
											break;

										case "PUT":
											// continue moves on to the next verb of the foreach,
											// not just out of the switch.
											continue;

										case "DELETE":
											resourceName += "Delete";
											secondReplacementList.Add( new KeyValuePair<string, string>( "{VERB}", "DELETE" ) );
											secondReplacementList.Add( new KeyValuePair<string, string>( "{PREFIX}", Normalize("Delete", language) ) );
											break;

										case "POST":
											resourceName += "Add";
											secondReplacementList.Add( new KeyValuePair<string, string>( "{VERB}", "POST" ) );
											secondReplacementList.Add( new KeyValuePair<string, string>( "{PREFIX}", Normalize( "Add", language ) ) );
											break;

										default:
											break;
									}

									// Suffixes follow a fixed order, e.g. a C# class GET with a
									// mandatory nullable key and NoConnect uses
									// "DataRelationGetWithParamNullableNoConnectCS".
									if ( getMethodAttr.RelationKeyFieldMandatory || getMethodAttr.QueryType != null )
									{
										resourceName += "WithParam";

										if ( getMethodAttr.RelationKeyFieldNullable )
										{
											resourceName += "Nullable";
										}

										ExtractMethodParameters( getMethodAttr, secondReplacementList, relationName, language );
									}
									else
									{
										secondReplacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
									}

									if ( getMethodAttr.NoConnect )
									{
										resourceName += "NoConnect";
									}

									GenerateFromResourceContent( lines, resourceName, language, secondReplacementList );
								}
							}
							else
							{
								// Streamed object results use a single StreamRelationGet template,
								// whatever other verbs exist.
								var resourceName = interfaceOnly ? "StreamRelationInterfaceGet" : "StreamRelationGet";

								var secondReplacementList = new List<KeyValuePair<string, string>>( replacementList );

								if ( getMethodAttr.RelationKeyFieldMandatory || getMethodAttr.QueryType != null )
								{
									resourceName += "WithParam";

									ExtractMethodParameters( getMethodAttr, replacementList, relationName, language );
								}
								else
								{
									replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
								}

								GenerateFromResourceContent( lines, resourceName, language, replacementList );
							}
						}
						// we are getting the whole body as a string (multipart binary etc) get
						else if ( getMethodAttr.ResultType == typeof( byte ) && getMethodAttr.IsOutputStreamed )
						{
							// A streamed byte result uses the BinaryStreamRelationGet templates.
							var secondReplacementList = new List<KeyValuePair<string, string>>( replacementList );

							var resourceName = interfaceOnly ? "BinaryStreamRelationInterfaceGet" : "BinaryStreamRelationGet";

							if ( getMethodAttr.RelationKeyFieldMandatory || getMethodAttr.QueryType != null )
							{
								resourceName += "WithParam";

								ExtractMethodParameters( getMethodAttr, replacementList, relationName, language );
							}
							else
							{
								replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
							}

							GenerateFromResourceContent( lines, resourceName, language, replacementList );
						}
						// Not implemented
						else
						{
							// Any other result type gets a stub from the NotImplementedGet
							// section, filled with the name only.
							GenerateFromResourceContent( lines, interfaceOnly ? "NotImplementedGetInterface" : "NotImplementedGet", language, new List<KeyValuePair<string, string>>()
							{
								new KeyValuePair<string, string>("{NAME}", methodName )
							} );
						}
					}
				}
				else if ( getMethodAttr != null && getMethodAttr.ResultType != null && getMethodAttr.IsEntityRelation )
				{
					var replacementList = new List<KeyValuePair<string, string>>
					{
						new KeyValuePair<string, string>( "{NAME}", methodName ),
						new KeyValuePair<string, string>( "{RELATION}", "\"" + relationName + "\"" ),
					};

					HandleExtraParams( getMethodAttr, ref replacementList );

					string resultTypeName = GetTypeName( getMethodAttr.ResultType, language );
					string resultInterfaceTypeName = GetInterfaceSafeTypeName( getMethodAttr.ResultType, language, true );
				}
			}

			// If there's no relation
			else
			{

				// Generate Post
				if ( postMethod.Key != null )
				{
					// POST needs a PostRelationAttribute; any other attribute type produces a
					// not-implemented stub.
					PostRelationAttribute postRelationAttr = postMethod.Value.Attribute as PostRelationAttribute;
					if ( postRelationAttr != null )
					{
						string virtualTxt;
						var replacementList = new List<KeyValuePair<string, string>>();

						// The generated name comes from the attribute, not from the CLR method,
						// cased for the language.
						replacementList.Add( new KeyValuePair<string, string>( "{NAME}", Normalize( postRelationAttr.GeneratedMethodName, language ) ) );
						replacementList.Add( new KeyValuePair<string, string>( "{VERB}", "POST" ) );
						replacementList.Add( new KeyValuePair<string, string>( "{REQUESTMETHOD}", Normalize( "ExecuteRequestTransactionAsync", language ) ) );

						string relationName = GetRelationName( postMethod.Value.Attribute, classType, language );

						// Without a key field the body type defines the parameters; with one, the
						// key and query parameters from ExtractMethodParameters are used and the
						// body is not analysed.
						if ( string.IsNullOrEmpty( postMethod.Value.Attribute.RelationKeyField ) )
						{
							replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", "\"" + relationName + "\"" ) );

							AnalyseInputParam( postRelationAttr.BodyType, postRelationAttr.IsArrayInput, language, ref replacementList );

							// AnalyseOutputParam returns the template name (SimplePostPutRelation
							// or PostRelation, with Interface and WithParam variants) and fills
							// the result placeholders.
							virtualTxt = AnalyseOutputParam( classType, language, interfaceOnly, postRelationAttr, ref replacementList );
						}
						else
						{
							ExtractMethodParameters( postRelationAttr, replacementList, relationName, language );

							virtualTxt = AnalyseOutputParam( classType, language, interfaceOnly, postRelationAttr, ref replacementList );
						}

						// Defaults appended at the end only take effect when no earlier pair for
						// the key exists, because replacement runs in list order and the first
						// pair consumes the placeholder.
						if ( !replacementList.Any( x => x.Value == "{ASSIGNATIONCODE}" ) )
						{
							replacementList.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", "" ) );
						}

						if ( !replacementList.Any( x => x.Value == "{PARAMOBJECT}" ) )
						{
							replacementList.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "null" ) );
						}

						// virtualTxt holds the template name chosen by AnalyseOutputParam.
						GenerateFromResourceContent( lines, virtualTxt, language, replacementList );
					}
					else
					{
						GenerateFromResourceContent( lines, interfaceOnly ? "NotImplementedPostInterface" : "NotImplementedPost", language, new List<KeyValuePair<string, string>>()
						{
							new KeyValuePair<string, string>("{NAME}", Normalize( postMethod.Value.Attribute.Relation, language ) )
						} );
					}
				}

				// Generate Put
				if ( putMethod.Key != null )
				{
					// PUT has no result handling: it always uses SimplePostPutRelation, adding
					// WithParam when a body type exists.
					PutRelationAttribute putRelationAttr = putMethod.Value.Attribute as PutRelationAttribute;
					if ( putRelationAttr != null )
					{
						string relationName = GetRelationName( putMethod.Value.Attribute, classType, language );

						List<KeyValuePair<string, string>> replacementList = new List<KeyValuePair<string, string>>()
						{
							new KeyValuePair<string, string>( "{NAME}", Normalize( putRelationAttr.GeneratedMethodName, language ) ),
							new KeyValuePair<string, string>( "{RELATION}", "\"" + relationName + "\"" ),
							new KeyValuePair<string, string>( "{VERB}", "PUT" ),
							new KeyValuePair<string, string>( "{REQUESTMETHOD}", Normalize( "ExecuteRequestTransactionAsync", language ) ),
						};

						// Adds {FULLPARAMDEF}, {ASSIGNATIONCODE} and {PARAMOBJECT} for the body,
						// or nothing when BodyType is null.
						AnalyseInputParam( putRelationAttr.BodyType, putRelationAttr.IsArrayInput, language, ref replacementList );

						var resourceName = interfaceOnly ? "SimplePostPutRelationInterface" : "SimplePostPutRelation";

						if( putRelationAttr.BodyType != null )
						{
							resourceName += "WithParam";
						}

						GenerateFromResourceContent( lines, resourceName, language, replacementList );
					}
					else
					{
						GenerateFromResourceContent( lines, interfaceOnly ? "NotImplementedPostInterace" : "NotImplementedPost", language, new List<KeyValuePair<string, string>>()
						{
							new KeyValuePair<string, string>("{NAME}", Normalize( putMethod.Value.Attribute.Relation, language ) )
						} );
					}
				}

				// Generate Delete
				if ( delMethod.Key != null )
				{
					// DELETE reuses the SimplePostPutRelation templates; only its relation string
					// is built differently.
					DeleteRelationAttribute deleteMethodAttr = delMethod.Value.Attribute as DeleteRelationAttribute;
					if ( deleteMethodAttr != null )
					{
						string relationName = GetRelationName( delMethod.Value.Attribute, classType, language );

						List<KeyValuePair<string, string>> replacementList = new List<KeyValuePair<string, string>>()
						{
							new KeyValuePair<string, string>( "{NAME}", Normalize( deleteMethodAttr.GeneratedMethodName, language ) ),
							new KeyValuePair<string, string>( "{VERB}", "DELETE" ),
							new KeyValuePair<string, string>( "{REQUESTMETHOD}", Normalize( "ExecuteRequestTransactionAsync", language ) ),
						};

						AnalyseInputParam( deleteMethodAttr.BodyType, deleteMethodAttr.IsArrayInput, language, ref replacementList );

						var resourceName = interfaceOnly ? "SimplePostPutRelationInterface" : "SimplePostPutRelation";

						if ( deleteMethodAttr.BodyType != null )
						{
							resourceName += "WithParam";

							// A DELETE body is expanded into path segments appended to the
							// relation when AnalyseInputParam has produced {EXTRARELATION}.
							// Otherwise the body is sent whole.
							var extraRelation = replacementList.FirstOrDefault( x => x.Key == "{EXTRARELATION}" ).Value;

							// Without {EXTRARELATION} the lookup yields null and concatenating
							// null adds nothing, giving C# $"users" or TypeScript 'users'; an
							// expanded C# body adds e.g. "/{userId}" for $"users/{userId}".
							if ( language == CS )
							{
								relationName = "$\"" + relationName + extraRelation + "\"";
							}
							else
							{
								relationName = "'" + relationName + "'" + extraRelation;
							}

							replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", relationName ) );
							// When expanded, assignment and body are reset so the values go in the path only.
							// RemoveAll is needed because the first pair for a key wins in
							// template replacement.
							if ( extraRelation != null )
							{
								replacementList.RemoveAll( x => x.Key == "{ASSIGNATIONCODE}" );
								replacementList.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", "" ) );
								replacementList.RemoveAll( x => x.Key == "{PARAMOBJECT}" );
								replacementList.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "null" ) );
							}
						}
						else
						{
							// Without a body the relation is a plain quoted literal.
							replacementList.Add( new KeyValuePair<string, string>( "{RELATION}", "\"" + relationName + "\"" ) );
						}

						GenerateFromResourceContent( lines, resourceName, language, replacementList );
					}
					else
					{
						GenerateFromResourceContent( lines, interfaceOnly ? "NotImplementedPostInterface" : "NotImplementedPost", language, new List<KeyValuePair<string, string>>()
						{
							new KeyValuePair<string, string>("{NAME}", Normalize( delMethod.Value.Attribute.Relation, language ) )
						} );
					}
				}
			}
		}

		/// <summary>
		/// Extract method parameters of a get, put, post method
		/// </summary>
		/// <param name="relationAttr"></param>
		/// <param name="newParameters"></param>
		/// <param name="language"></param>
		private void ExtractMethodParameters( RelationAttribute  relationAttr, List<KeyValuePair<string, string>> newParameters, string relationName, string language )
		{
			// Builds the parameter list and relation expression for relations with a key field
			// and/or a query object.
			string parametersStr = "";
			string relationValue = "";

			if( relationAttr.RelationKeyFieldMandatory )
			{
				// E.g. key "UserId" of type Guid gives C# "Guid userId" with relation
				// $"users/{userId}", or TypeScript "userId: IGuid" with 'users/' + userId; a
				// nullable key adds " = null" in C# and "?" in TypeScript.
				var strRelKeyFieldType = GetInterfaceSafeTypeName( relationAttr.RelationKeyFieldType, language );
				var relationKey = ToLowerFirstChar( relationAttr.RelationKeyField );

				// {PARAMTYPE} and {PARAMNAME} are added only when the key is mandatory.
				newParameters.Add( new KeyValuePair<string, string>( "{PARAMTYPE}", strRelKeyFieldType ) );
				newParameters.Add( new KeyValuePair<string, string>( "{PARAMNAME}", relationKey ) );

				if ( language == CS )
				{
					parametersStr = strRelKeyFieldType + " " + relationKey;

					if ( relationAttr.RelationKeyFieldNullable )
					{
						parametersStr += " = null";
					}

					relationValue = $"$\"{relationName}/{{{relationKey}}}\"";
				}
				else
				{
					if ( relationAttr.RelationKeyFieldNullable )
					{
						parametersStr = relationKey + "?: " + strRelKeyFieldType;
					}
					else
					{
						parametersStr = relationKey + ": " + strRelKeyFieldType;
					}

					relationValue = "'" + relationName + "/' + " + relationKey;
				}
			}

			// A query object becomes a trailing "query" parameter and its query string is
			// appended, e.g. $"users/{userId}" + "?" + query.toQueryString(); without a key the
			// path starts from the quoted relation name.
			if ( relationAttr.QueryType != null )
			{
				var typeName = GetInterfaceSafeTypeName( relationAttr.QueryType, language );

				if ( !string.IsNullOrEmpty( parametersStr ) )
				{
					parametersStr += ", ";
				}
				else
				{
					relationValue = "\"" + relationName + "\"";
				}

				if ( language == CS )
				{
					parametersStr += typeName + " query";
				}
				else
				{
					parametersStr += "query: " + typeName;
				}

				relationValue += " + \"?\" + query.toQueryString()";
			}

			// With neither key nor query, {FULLPARAMDEF} and {RELATION} are empty strings;
			// {RELATIONONLY} always holds the bare quoted name.
			newParameters.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", parametersStr ) );
			newParameters.Add( new KeyValuePair<string, string>( "{RELATION}", relationValue ) );
			newParameters.Add( new KeyValuePair<string, string>( "{RELATIONONLY}", "\"" + relationName + "\"") );
		}

		/// <summary>
		/// Generate a complete class code for a restParameter
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="classType"></param>
		/// <param name="language"></param>
		/// <param name="interfaceOnly"></param>
		public void GenerateRestParameterClass( List<string> lines, Type classType, string language, bool interfaceOnly )
		{
			// classType needs a parameterless constructor; the instance supplies
			// PreverseHierarchy. classType must also be in RestParameterInstancesProperties, or
			// the property loops below throw on null.
			RestParameter restInstance = Activator.CreateInstance( classType ) as RestParameter;

			var propeties = RestParameter.RestParameterInstancesProperties.FirstOrDefault( x => x.Key == classType ).Value;
			var methods = RestParameter.RestParameterInstancesMethods.FirstOrDefault( x => x.Key == classType ).Value;

			string className = GetTypeName( classType, language );

			// HeaderInfo receives the base types and attribute lines chosen below; info.Generate
			// then writes the header lines into lines.
			var info = new HeaderInfo(this);

			info.Setup(classType, language, interfaceOnly);

			// RestObjectParameter types use RestObject as base in classes and IRestObject in
			// interfaces; other types use FieldObject, or FieldObjectWithRelations when they have
			// relation methods, with IFieldObject for interfaces. Classes also list their own
			// I-prefixed interface.
			if ( classType.IsSubclassOf( typeof( RestObjectParameter ) ) )
			{
				if ( !interfaceOnly )
				{
					info.SetBaseClass( "RestObject", false );

					info.AddBaseClass( "I" + info.ClassName, true );
				}
				else
				{
					info.SetBaseClass( "IRestObject", true );
				}
			}
			else
			{
				// For hierarchy-preserving types whose base is not RestParameter itself, classes
				// only add their own interface, and interfaces extend "I" plus the base class name
				// held by info.
				if ( restInstance.PreverseHierarchy && classType.BaseType != typeof( RestParameter ) )
				{
					if ( !interfaceOnly )
					{
						info.AddBaseClass( "I" + info.ClassName, true );
					}
					else
					{
						info.SetBaseClass( "I" + info.BaseClassName, true );
					}

					// Only TypeScript gets attribute lines here: registration decorators for
					// overloaded types.
					var attrList = CreateRestParameterOverloadAttributes(classType, language);
					foreach(var attrLine in attrList)
					{
						info.AddAttributeLine(attrLine);
					}
				}
				else
				{
					if ( !interfaceOnly )
					{
						if ( methods == null || methods.Count == 0 )
						{
							info.SetBaseClass( "FieldObject", false );
						}
						else
						{
							info.SetBaseClass( "FieldObjectWithRelations", false );
						}

						info.AddBaseClass( "I" + info.ClassName, true );
					}
					else
					{
						info.SetBaseClass( "IFieldObject", true );
					}
				}
			}

			// The header is written before any member lines.
			info.Generate(null, lines);

			#region [Generate lines]

			// Special generation for rest ordered param class
			if ( classType.IsSubclassOf( typeof( RestOrderedFieldParam ) ) )
			{
				// Ordered params get Max string properties named Prefix0 to Prefix(Max-1), bound
				// to fields "0" to "Max-1"; e.g. Max 3 and Prefix "Column" give Column0, Column1
				// and Column2, or column0 to column2 in TypeScript. Nothing is emitted when the
				// attribute is missing.
				RestOrderedFieldParamClassAttribute restOrderedFieldParamAttr = classType.GetCustomAttribute<RestOrderedFieldParamClassAttribute>();

				if ( restOrderedFieldParamAttr != null )
				{
					for ( int i = 0; i < restOrderedFieldParamAttr.Max; i++ )
					{
						if ( language == CS )
						{
							lines.Add( $"[Field(\"{i}\")]" );
							if ( interfaceOnly )
							{
								lines.Add( $"public string {restOrderedFieldParamAttr.Prefix}{i} {{ get; set; }}" );
							}
							else
							{
								lines.Add( $"public string {restOrderedFieldParamAttr.Prefix}{i}" );
								lines.Add( "{" );
								lines.Add( "get { return GetField(); }" );
								lines.Add( "set { SetField(value); }" );
								lines.Add( "}" );
							}
						}
						else
						{
							string name = $"{restOrderedFieldParamAttr.Prefix}{i}";

							name = ToLowerFirstChar( name );

							if ( interfaceOnly )
							{
								lines.Add( name + ": string;" );
							}
							else
							{
								lines.Add( "public get " + name + "(): string {" );
								lines.Add( $"return this.getField<string>('{i}');" );
								lines.Add( "}" );

								lines.Add( "" );
								lines.Add( "public set " + name + "(value: string) {" );
								lines.Add( $"this.setField<string>('{i}', value);" );
								lines.Add( "}" );
							}
						}
					}
				}
			}

			// Interface output declares each property with get and set; class output emits
			// accessors with a Field attribute and no extra TypeScript arguments.
			foreach ( var property in propeties )
			{
				var propName = property.PropertyInfo.Name;

				if ( restInstance.PreverseHierarchy )
				{
					if ( property.PropertyInfo.DeclaringType != classType )
					{
						// For preverse hierarchy, implemente only class member properties
						continue;
					}
				}

				if ( interfaceOnly )
				{
					GenerateFieldObjectPropertyInterface( lines, property.PropertyInfo.PropertyType, propName, language, true, true );
				}
				else
				{
					GenerateFieldObjectProperty( lines, classType, property.PropertyInfo.PropertyType, propName, language, true, true, true, "" );
				}
			}

			// Relation methods follow the properties, only when the type has any.
			if ( methods != null && methods.Count > 0 )
			{
				GenerateFieldObjectMethods( lines, classType, language, "Methods", interfaceOnly );
			}

			// Classes, not interfaces, get an InitializeAllFields override that stores a default
			// in every field.
			if ( !interfaceOnly )
			{
				lines.Add( "" );

				if ( language == CS )
				{
					lines.Add( "public override void InitializeAllFields()" );
					lines.Add( "{" );

					// The base implementation is chained whenever the type preserves hierarchy or
					// has a base other than RestParameter.
					if ( restInstance.PreverseHierarchy || classType.BaseType != typeof( RestParameter ) )
					{
						lines.Add( "base.InitializeAllFields();" );
					}
				}
				else
				{
					lines.Add( "public initializeAllFields(): void {" );

					if ( restInstance.PreverseHierarchy || classType.BaseType != typeof( RestParameter ) )
					{
						lines.Add( "super.initializeAllFields();" );
					}
				}

				foreach ( var property in propeties )
				{
					if ( restInstance.PreverseHierarchy )
					{
						if ( property.PropertyInfo.DeclaringType != classType )
						{
							// For preverse hierarchy, implemente only class member properties
							continue;
						}
					}

					var propName = property.PropertyInfo.Name;
					GenerateFieldObjectPropertyDefault( lines, property.PropertyInfo.PropertyType, propName, language );
				}

				// Closes InitializeAllFields.
				lines.Add( "}" );
			}

			// Final brace for the type whose header info.Generate wrote, followed by a blank line.
			lines.Add( "}" );
			lines.Add( "" );

			#endregion
		}

		/// <summary>
		/// Generate code from contant resource
		/// </summary>
		/// <param name="lines"></param>
		/// <param name="resourceName"></param>
		/// <param name="language"></param>
		/// <param name="replacementList"></param>
		/// <param name="region"></param>
		public void GenerateFromResourceContent( List<string> lines, string resourceName, string language, List<KeyValuePair<string, string>> replacementList, string region = null )
		{
			// An optional region wraps the template output.
			if ( !string.IsNullOrEmpty( region ) )
			{
				AddRegion( lines, true, region, language );
			}

			// Sections are stored per language, e.g. "DataRelationGet" resolves to
			// "DataRelationGetCS" or "DataRelationGetTS"; any language other than CS gets TS.
			if ( language == CS )
			{
				resourceName += "CS";
			}
			else
			{
				resourceName += "TS";
			}

			string codeSection;

			try
			{
				// Lookup ignores case; a missing section throws with its full name.
				codeSection = _codeSections[resourceName];
			}
			catch ( Exception )
			{
				throw new Exception( $"The resource '{resourceName}' was not found" );
			}

			// Replacements run in list order, each replacing every occurrence, so once a
			// placeholder is replaced later pairs with the same key find nothing and the first
			// pair wins; values are inserted verbatim, so a value holding another placeholder is
			// expanded by a later pair.
			foreach ( var pair in replacementList )
			{
				codeSection = codeSection.Replace( pair.Key, pair.Value );
			}

			var realLine = "";

			// Templates become separate lines; their indentation is stripped here and rebuilt by
			// GenCode.
			string[] split = codeSection.Split( '\n' );
			foreach ( var line in split )
			{
				// The empty test runs before trimming, so a piece holding only "\r" still adds an
				// empty line, while an empty piece between two "\n" adds nothing.
				if ( !string.IsNullOrEmpty( line ) )
				{
					// Spaces are trimmed only at the start, while tabs are removed wherever they
					// occur, including inside string literals.
					realLine = line.TrimEnd( '\r' ).TrimStart( ' ' ).Replace( "\t", "" );
					lines.Add( realLine );
				}
			}

			if ( !string.IsNullOrEmpty( region ) )
			{
				AddRegion( lines, false, region, language );
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Key expression for TypeScript field accessors; the default quotes the wire name, e.g.
		/// 'UserId', and overrides can also use ownerType.
		/// </summary>
		protected virtual string GeneratePropNameString( Type ownerType, string propName )
		{
			return "'" + propName + "'";
		}

		/// <summary>
		/// Returning true tells GenerateFieldObjectMethod that the GET output is already written,
		/// skipping the default template selection.
		/// </summary>
		protected virtual bool HandleGetGeneration( GetRelationAttribute getRelationAttr, List<string> lines, bool interfaceOnly, string language, List<KeyValuePair<string, string>> parameters )
		{
			return false;
		}

		/// <summary>
		/// Path segment used in generated requests; the default is the attribute's Relation
		/// unchanged.
		/// </summary>
		protected virtual string GetRelationName( RelationAttribute attr, Type classType, string language )
		{
			return attr.Relation;
		}

		/// <summary>
		/// Placeholders every GET template receives; an override that omits these keys leaves them
		/// unreplaced in the output.
		/// </summary>
		protected virtual void HandleExtraParams( RelationAttribute attr, ref List<KeyValuePair<string, string>> parameters )
		{
			parameters.Add( new KeyValuePair<string, string>( "{VALIDFLAGS}", "null" ) );
			parameters.Add( new KeyValuePair<string, string>( "{CSVALIDFLAGS}", "" ) );
		}

		/// <summary>
		/// Generate an empty line
		/// </summary>
		/// <param name="lines"></param>
		protected void GenEnterCodeIfMissing( List<string> lines, string language )
		{
			// Adds a blank line unless the list is empty or already ends with one.
			if ( lines.Count == 0 )
			{

			}
			else if ( lines.Last() != "" )
			{
				lines.Add( "" );
			}
		}

		/// <summary>
		/// Field objects are classes other than string, arrays, generics, IPAddress, JArray and
		/// object; JObject and every RestParameter qualify, while value types and Nullable&lt;T&gt;
		/// do not.
		/// </summary>
		protected bool IsFieldObject( Type type )
		{
			if ( type == typeof( IPAddress ) || type == typeof( JArray ) || type == typeof( object ) )
				return false;

			if ( type.IsClass && !type.IsArray && !type.IsGenericType && type != typeof( string ) )
				return true;

			return false;
		}

		/// <summary>
		/// Null or empty input is returned unchanged.
		/// </summary>
		protected string ToLowerFirstChar( string input )
		{
			if ( string.IsNullOrEmpty( input ) )
				return input;

			return char.ToLowerInvariant( input[0] ) + input.Substring( 1 );
		}

		/// <summary>
		/// Unlike ToLowerFirstChar, empty input throws IndexOutOfRangeException and null throws
		/// NullReferenceException.
		/// </summary>
		protected string ToUpperFirstChar( string input )
		{
			return char.ToUpperInvariant( input[0] ) + input.Substring( 1 );
		}

		/// <summary>
		/// Add a code part to preload generation map
		/// </summary>
		/// <param name="fileContent"></param>
		protected static void AddCodeResource( string fileContent )
		{
			lock ( _lock )
			{
				// Splits a resource into sections at marker lines; text before the first marker is
				// ignored and the marker lines themselves are not stored.
				var currentCode = new StringBuilder();
				string currentSectionName = null;

				string[] split = fileContent.Split( '\n' );
				foreach ( var lineStr in split )
				{
					var line = lineStr;

					// After splitting on '\n', CRLF lines get their '\n' back, so a section keeps
					// line breaks only on lines that ended in CRLF; lines ending only in '\n' are
					// appended without any break.
					if ( line.EndsWith( "\r" ) )
					{
						line = line + '\n';
					}

					var match = _codeRegex.Match( line );

					if ( match.Success )
					{
						// A new marker closes the section collected so far.
						if ( currentSectionName != null )
						{
							// A repeated name prints "duplicate", and Dictionary.Add then throws
							// ArgumentException, ending the load of this resource.
							if ( _codeSections.ContainsKey( currentSectionName ) )
							{
								Console.WriteLine( "duplicate" );
							}

							_codeSections.Add( currentSectionName, currentCode.ToString() );
						}

						currentSectionName = match.Groups[1].Value;

						currentCode = new StringBuilder();
					}
					else
					{
						if ( !string.IsNullOrEmpty( currentSectionName ) )
						{
							currentCode.Append( line );
						}
					}
				}

				// The last section ends at the end of the text.
				if ( currentSectionName != null )
				{
					AddCodeContent( currentSectionName, currentCode.ToString() );
				}
			}
		}

		/// <summary>
		/// Adds one named section directly; a repeated name prints "duplicate" and then
		/// Dictionary.Add throws.
		/// </summary>
		protected static void AddCodeContent(string section, string code)
		{
			lock (_lock)
			{
				if (_codeSections.ContainsKey(section))
				{
					Console.WriteLine("duplicate");
				}

				_codeSections.Add(section, code);
			}
		}
		#endregion

		/// <summary>
		/// Fills {FULLPARAMDEF}, {ASSIGNATIONCODE}, {PARAMOBJECT} and, for expanded bodies,
		/// {EXTRARELATION} from the body type; a null type adds nothing.
		/// </summary>
		protected void AnalyseInputParam( Type inputType, bool isArray, string language, ref List<KeyValuePair<string, string>> param )
		{
			if ( inputType != null )
			{
				bool isNullable = false;

				// Class bodies other than string are instantiated to read their flags; a type
				// without a parameterless constructor makes Activator throw here.
				if ( inputType.IsClass && inputType != typeof( string ) )
				{
					RestParameter restInstance = Activator.CreateInstance( inputType ) as RestParameter;

					if ( restInstance != null )
					{
						// IsOptional makes the value parameter optional and, when not expanded,
						// adds code that creates a default instance for a null value.
						isNullable = restInstance.IsOptional;

						// Small bodies are expanded into one parameter per property instead of a
						// single object parameter; CanBeExpanded sets the limits.
						if ( CanBeExpanded( restInstance, inputType ) )
						{
							var paramDef = new StringBuilder();
							var serializeCode = new StringBuilder();
							var jsonRelation = new StringBuilder();

							if ( language == CS )
							{
								serializeCode.Append( "var inParam = new FieldObject();\r\n" );
							}
							else
							{
								serializeCode.Append( "const inParam = new FieldObject();\r\n" );
							}

							// E.g. C# properties UserId (Guid) and Name (string) give parameters
							// "Guid userId, string name", lines inParam.SetField("UserId",
							// userId); and inParam.SetField("Name", name);, and extra relation
							// "/{userId}/{name}"; TypeScript uses camelCase keys,
							// setFieldGuid('userId', userId), and " + '/' + userId + '/' + name".
							foreach ( var item in RestParameter.RestParameterInstancesProperties[inputType] )
							{
								var propTypeName = GetTypeName( item.PropertyInfo.PropertyType, language );
								var normalizedName = Normalize( item.PropertyInfo.Name, language );
								var optimisedName = ToLowerFirstChar( normalizedName );

								// Parameters named "new" or "old" become "newValue" and
								// "oldValue"; "new" is a keyword in both languages.
								if ( optimisedName == "new" || optimisedName == "old" )
								{
									optimisedName = optimisedName + "Value";
								}

								if ( language == CS )
								{
									jsonRelation.Append( $"/{{{optimisedName}}}" );
									if ( item.PropertyInfo.PropertyType.IsGenericType )
									{
										// Nullable value types are only written when they have a
										// value; other generics are written as arrays.
										if ( Nullable.GetUnderlyingType( item.PropertyInfo.PropertyType ) == null )
										{
											serializeCode.Append( $"inParam.SetFieldArray(\"{normalizedName}\", {optimisedName});\r\n" );
										}
										else
										{
											serializeCode.Append( $"if ({optimisedName}.HasValue)\r\n" );
											serializeCode.Append( "{\r\n" );
											serializeCode.Append( $"inParam.SetField(\"{normalizedName}\", {optimisedName});\r\n" );
											serializeCode.Append( "}\r\n" );
										}
									}
									else
									{
										serializeCode.Append( $"inParam.SetField(\"{normalizedName}\", {optimisedName});\r\n" );
									}

									var realName = GetInterfaceSafeTypeName( item.PropertyInfo.PropertyType, language );
									paramDef.Append( $"{realName} {optimisedName}, " );
								}
								else
								{
									jsonRelation.Append( $" + '/' + {optimisedName}" );

									if ( propTypeName == "IGuid" )
									{
										serializeCode.Append( $"inParam.setFieldGuid('{normalizedName}', {optimisedName});\r\n" );
									}
									else if ( propTypeName == "Date" )
									{
										serializeCode.Append( $"inParam.setFieldDate('{normalizedName}', {optimisedName});\r\n" );
									}
									else if ( Nullable.GetUnderlyingType( item.PropertyInfo.PropertyType ) == null && item.PropertyInfo.PropertyType.IsGenericType && item.PropertyInfo.PropertyType.GetGenericArguments().Count() == 1 )
									{
										var subTypeName = GetTypeName( item.PropertyInfo.PropertyType.GenericTypeArguments[0], language );

										if ( propTypeName == "ObservableCollection<IGuid>" )
										{
											serializeCode.Append( $"inParam.setFieldArrayGuid('{normalizedName}', {optimisedName});\r\n" );
										}
										else
										{
											serializeCode.Append( $"inParam.setFieldArray<{subTypeName}>('{normalizedName}', {optimisedName});\r\n" );
										}
									}
									else
									{
										serializeCode.Append( $"inParam.setField('{normalizedName}', {optimisedName});\r\n" );
									}

									var realName = GetInterfaceSafeTypeName( item.PropertyInfo.PropertyType, language );
									paramDef.Append( $"{optimisedName}: {realName}, " );
								}
							}

							// The trailing ", " after the last parameter is trimmed.
							param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", paramDef.ToString().TrimEnd( new char[] { ' ', ',' } ) ) );
							param.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", serializeCode.ToString() ) );
							param.Add( new KeyValuePair<string, string>( "{EXTRARELATION}", jsonRelation.ToString() ) );

							if ( language == CS )
							{
								param.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "inParam.ToJson()" ) );
							}
							else
							{
								param.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "inParam" ) );
							}

							// Expanded bodies skip the single value parameter built below.
							return;
						}
						else
						{
							// Optional bodies get code that replaces a null value with a new
							// instance, e.g. in C# if ( value == null ) { value = new User(); }.
							if ( isNullable )
							{
								var className = GetTypeName( inputType, language );
								var assignCode = new StringBuilder();

								if ( language == CS )
								{
									assignCode.Append( "if ( value == null )\r\n" );
									assignCode.Append( "{\r\n" );
									assignCode.Append( $"value = new {className}();\r\n" );
									assignCode.Append( "}\r\n" );
								}
								else
								{
									assignCode.Append( "if ( value == null ) {\r\n" );
									assignCode.Append( $"value = new {className}();\r\n" );
									assignCode.Append( "}\r\n" );
								}

								param.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", assignCode.ToString() ) );
							}
							else
							{
								param.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", "" ) );
							}
						}
					}
					else
					{
						param.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", "" ) );
					}
				}
				else
				{
					param.Add( new KeyValuePair<string, string>( "{ASSIGNATIONCODE}", "" ) );
				}

				// Otherwise there is one parameter named value, e.g. C# "IUser value = null" for
				// an optional User body, or TypeScript "value: Array<IUser>" for an array input.
				var realTypeName = GetInterfaceSafeTypeName( inputType, language );

				if ( language == CS )
				{
					if ( isArray )
					{
						param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", "List<" + realTypeName + "> value" ) );
					}
					else
					{
						if ( isNullable )
						{
							param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", realTypeName + " value = null" ) );
						}
						else
						{
							param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", realTypeName + " value" ) );
						}
					}
				}
				else
				{
					if ( isArray )
					{
						param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", "value: Array<" + realTypeName + ">" ) );
					}
					else
					{
						if ( isNullable )
						{
							param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", "value: " + realTypeName + " | null" ) );
						}
						else
						{
							param.Add( new KeyValuePair<string, string>( "{FULLPARAMDEF}", "value: " + realTypeName ) );
						}
					}
				}

				// C# bodies are serialized to JSON by the generated code; TypeScript passes the
				// value as it is.
				if ( language == CS )
				{
					if ( isArray )
					{
						param.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "JSONHelper.ToJson(value)" ) );
					}
					else
					{
						param.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "value.ToJson()" ) );
					}
				}
				else
				{
					param.Add( new KeyValuePair<string, string>( "{PARAMOBJECT}", "value" ) );
				}
			}
		}

		protected string AnalyseOutputParam( Type classType, string language, bool interfaceOnly, PostRelationAttribute postRelationAttr, ref List<KeyValuePair<string, string>> param )
		{
			// Returns the template name and adds the result placeholders {RESULTTYPENAME},
			// {RESULTINTERFACETYPENAME}, {SELECTCODE} and {DEFAULTVALUE}.
			string virtualTxt = "";

			// Without a result type only the template name is chosen.
			if ( postRelationAttr.ResultType == null )
			{
				virtualTxt = interfaceOnly ? "SimplePostPutRelationInterface" : "SimplePostPutRelation";

				// WithParam is used when there is a body or a key field type.
				if ( postRelationAttr.BodyType != null || postRelationAttr.RelationKeyFieldType != null )
				{
					virtualTxt += "WithParam";
				}
			}
			else
			{
				string resultTypeName = GetTypeName( postRelationAttr.ResultType, language );
				string interfaceResultTypeName = GetInterfaceSafeTypeName( postRelationAttr.ResultType, language );

				// Array results wrap both names, e.g. List<User> and List<IUser> in C#, or
				// Array<User> and Array<IUser> in TypeScript.
				if ( postRelationAttr.IsArrayResult )
				{
					if ( language == CS )
					{
						param.Add( new KeyValuePair<string, string>( "{RESULTTYPENAME}", "List<" + resultTypeName + ">" ) );
						param.Add( new KeyValuePair<string, string>( "{RESULTINTERFACETYPENAME}", "List<" + interfaceResultTypeName + ">" ) );
					}
					else
					{
						param.Add( new KeyValuePair<string, string>( "{RESULTTYPENAME}", "Array<" + resultTypeName + ">" ) );
						param.Add( new KeyValuePair<string, string>( "{RESULTINTERFACETYPENAME}", "Array<" + interfaceResultTypeName + ">" ) );
					}
				}
				else
				{
					param.Add( new KeyValuePair<string, string>( "{RESULTTYPENAME}", resultTypeName ) );
					param.Add( new KeyValuePair<string, string>( "{RESULTINTERFACETYPENAME}", interfaceResultTypeName ) );
				}

				string returnStatement = "";
				string defaultStatement = "";

				// SELECTCODE reads the result from the response: C# returns a completed Task,
				// TypeScript declares const result. ResultFieldId selects one JSON field instead
				// of the whole body; DEFAULTVALUE holds a C# fallback return and stays empty in
				// TypeScript.
				if ( !postRelationAttr.IsArrayResult )
				{
					if ( postRelationAttr.ResultType == typeof( short ) || postRelationAttr.ResultType == typeof( int ) || postRelationAttr.ResultType == typeof( Int16 ) || postRelationAttr.ResultType == typeof( int ) )
					{
						// E.g. int with ResultFieldId "id" in C#: var obj =
						// JObject.Parse(response.Body); then return
						// Task.FromResult((int)obj.SelectIntToken("id").Value);, with -1 as
						// fallback.
						if ( language == CS )
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
								returnStatement += $"return Task.FromResult(({interfaceResultTypeName})obj.SelectIntToken(\"{postRelationAttr.ResultFieldId}\").Value);";
							}
							else
							{
								returnStatement = "return Task.FromResult(" + interfaceResultTypeName + ".Parse(response.Body));";
							}

							defaultStatement = "return Task.FromResult(-1);";
						}
						else
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement = "const result = response.body['" + postRelationAttr.ResultFieldId + "'] as number;";
							}
							else
							{
								returnStatement = "const result = response.body as number;";
							}
						}
					}
					else if ( postRelationAttr.ResultType == typeof( Guid ) )
					{
						if ( language == CS )
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
								returnStatement += "return Task.FromResult(obj.SelectGuidToken(\"" + postRelationAttr.ResultFieldId + "\").Value);";
							}
							else
							{
								returnStatement += "return Task.FromResult(Guid.Parse(response.Body));";
							}

							defaultStatement = "return Task.FromResult(Guid.Empty);";
						}
						else
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								// TypeScript Guid fields are lower-cased and parsed with SafeGuid.
								returnStatement = "const result = SafeGuid.parse((response.body['" + postRelationAttr.ResultFieldId + "'] as string).toLowerCase());";
							}
							else
							{
								returnStatement = "const result = response.body as string;";
							}
						}
					}
					else if ( postRelationAttr.ResultType == typeof( bool ) )
					{
						if ( language == CS )
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
								returnStatement += "return Task.FromResult(obj.SelectBoolToken(\"" + postRelationAttr.ResultFieldId + "\").Value);";
							}
							else
							{
								returnStatement += "return Task.FromResult(bool.Parse(response.Body));";
							}

							defaultStatement = "return Task.FromResult(false);";
						}
						else
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement = "const result = response.body['" + postRelationAttr.ResultFieldId + "'] as boolean;";
							}
							else
							{
								returnStatement = "const result = response.body as boolean;";
							}
						}
					}
					else if ( postRelationAttr.ResultType == typeof( string ) )
					{
						if ( language == CS )
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
								returnStatement += "return Task.FromResult(obj.SelectStringToken(\"" + postRelationAttr.ResultFieldId + "\").Value);";
							}
							else
							{
								returnStatement = "return Task.FromResult(response.Body);";
							}

							defaultStatement = "return Task.FromResult<string>(null);";
						}
						else
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement = "const result = response.body['" + postRelationAttr.ResultFieldId + "'] as string;";
							}
							else
							{
								returnStatement = "const result = response.body as string;";
							}
						}
					}
					else if ( postRelationAttr.ResultType == typeof( JObject ) )
					{
						if ( language == CS )
						{
							returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
							returnStatement += "return Task.FromResult(obj);";
							defaultStatement = "return Task.FromResult(default(" + interfaceResultTypeName + "));";
						}
						else
						{
							returnStatement = "const result = response.body;";
						}
					}
					else if ( postRelationAttr.ResultType == typeof( JArray ) )
					{
						if ( language == CS )
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement += "var obj = JObject.Parse(response.Body);\r\n";
								returnStatement += "return Task.FromResult(obj.SelectJArrayToken(\"" + postRelationAttr.ResultFieldId + "\").Value);";
							}
							else
							{
								returnStatement = "return Task.FromResult(response);";
							}
							defaultStatement = "return Task.FromResult(default(" + interfaceResultTypeName + "));";
						}
						else
						{
							if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
							{
								returnStatement = "const result = response.body['" + postRelationAttr.ResultFieldId + "'] as Array<any>;";
							}
							else
							{
								returnStatement = "const result = response.body as Array<any>;";
							}

						}
					}
					else if ( postRelationAttr.ResultType.IsSubclassOf( typeof( RestParameter ) ) )
					{
						// RestParameter results are loaded into a new instance of the generated
						// class, returned as its interface in C#.
						if ( language == CS )
						{
							returnStatement += $"var result = new {resultTypeName}();\r\n";
							returnStatement += "result.LoadFields(response.Get());\r\n";
							returnStatement += "return Task.FromResult(result as " + interfaceResultTypeName + ");";
							defaultStatement = "return Task.FromResult<" + interfaceResultTypeName + ">(null);";
						}
						else
						{
							returnStatement += $"const result = new {resultTypeName}();\r\n";
							returnStatement += "result.loadFields(response.body);\r\n";

							defaultStatement = "";
						}
					}
					else
					{
						if ( language == CS )
						{
							returnStatement = "return Task.FromResult(response);";
							defaultStatement = "return Task.FromResult(default(" + interfaceResultTypeName + "));";
						}
						else
						{
							returnStatement = "const result = response.body;";
						}
					}
				}
				else
				{
					// Array results build a list by loading each JSON entry into a new instance of
					// the result class.
					if ( language == CS )
					{
						returnStatement = "var result = new List<" + interfaceResultTypeName + ">();\r\n";

						if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
						{
							returnStatement += "var body = response.GetFieldFromResponse<JArray>(\"" + postRelationAttr.ResultFieldId + "\");";
						}
						else
						{
							returnStatement += "var body = response.GetArray();\r\n";
						}

						returnStatement += "foreach ( var entry in body )\r\n";
						returnStatement += "{\r\n";
						returnStatement += $"var fo = new {resultTypeName}();\r\n";
						returnStatement += "fo.LoadFields((JObject)entry);\r\n";
						returnStatement += "result.Add(fo);\r\n";
						returnStatement += "}\r\n";
						returnStatement += "return Task.FromResult<List<" + interfaceResultTypeName + ">>(result);\r\n";

						defaultStatement = "throw new RestResponseException(new RestResponse(response.StatusCode, false));";
					}
					else
					{
						returnStatement = "const result = new Array<" + interfaceResultTypeName + ">();\r\n";
						if ( !string.IsNullOrEmpty( postRelationAttr.ResultFieldId ) )
						{
							returnStatement += "const body = response.body['" + postRelationAttr.ResultFieldId + "'] as Array<any>;\r\n";
						}
						else
						{
							returnStatement += "const body = response.body as Array<any>;\r\n";
						}

						returnStatement += "for (const entry of body) {\r\n";
						returnStatement += $"const fo = new {resultTypeName}();\r\n";
						returnStatement += "fo.loadFields(entry);\r\n";
						returnStatement += "result.push(fo);\r\n";
						returnStatement += "}\r\n";

						defaultStatement = "";
					}
				}

				virtualTxt = interfaceOnly ? "PostRelationInterface" : "PostRelation";

				if ( postRelationAttr.BodyType != null || postRelationAttr.RelationKeyFieldType != null )
				{
					virtualTxt += "WithParam";
				}

				// Removes the trailing "\r\n" some builders leave.
				returnStatement = returnStatement.TrimEnd( '\n' ).TrimEnd( '\r' );
				param.Add( new KeyValuePair<string, string>( "{SELECTCODE}", returnStatement ) );
				param.Add( new KeyValuePair<string, string>( "{DEFAULTVALUE}", defaultStatement ) );
			}

			// Appended last, so a {REQUESTMETHOD} pair the caller added earlier takes precedence.
			param.Add( new KeyValuePair<string, string>( "{REQUESTMETHOD}", Normalize("ExecuteRequestTransactionAsync", language ) ) );

			return virtualTxt;
		}

		/// <summary>
		/// Expansion needs CanExpand, at most 3 registered properties, and no generic property
		/// whose first type argument is a RestParameter, such as List&lt;UserParam&gt;; e.g. a body
		/// with 4 properties is always sent whole.
		/// </summary>
		private bool CanBeExpanded( RestParameter instance, Type inputType )
		{
			if ( !instance.CanExpand )
			{
				return false;
			}

			// The indexer throws KeyNotFoundException when inputType is not registered.
			if ( RestParameter.RestParameterInstancesProperties[inputType].Count > 3 )
			{
				return false;
			}

			foreach ( var item in RestParameter.RestParameterInstancesProperties[inputType] )
			{
				if ( item.PropertyInfo.PropertyType.IsGenericType )
				{
					if ( item.PropertyInfo.PropertyType.IsGenericType && item.PropertyInfo.PropertyType.GenericTypeArguments[0].IsSubclassOf( typeof( RestParameter ) ) )
					{
						return false;
					}
				}
			}

			return true;
		}

		private List<string> CreateRestParameterOverloadAttributes(Type classType, string language)
		{
			List<string> ret = new List<string>();

			Type overloadType;
			// Only types with a non-null registered overload produce decorators, and only for
			// TypeScript, e.g. @RegisterFieldObjectOverload('BaseName', 'DerivedName') with the
			// overload type's name first and classType's name second.
			if(RestParameter.RestParameterOverloadTypes.TryGetValue(classType, out overloadType))
			{
				if(overloadType != null)
				{
					if(language == TS)
					{
						ret.Add("@RegisterFieldObjectConstructor");
						ret.Add($"@RegisterFieldObjectOverload('{overloadType.Name}', '{classType.Name}')");
					}
				}
			}

			return ret;
		}
	}
}
