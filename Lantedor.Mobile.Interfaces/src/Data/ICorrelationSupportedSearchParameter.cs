namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Describes one field a correlation data source lets clients search on, with its value type and
/// the comparisons allowed for it. Equality is by this contract, so duplicates can be detected when
/// registrations are merged.
/// </summary>
public interface ICorrelationSupportedSearchParameter : IEquatable<ICorrelationSupportedSearchParameter>
{
  /// <summary>
  /// Name used in the db table for search
  /// </summary>
  string FieldName { get; }

  /// <summary>
  /// What type of value this field contains. Possible values are :
  /// 1. Guid
  /// 2. DateTime
  /// 3. Integer
  /// 4. String
  /// 5. Float
  /// 6. List
  /// 7. Other  --> This means don't know type. We might use it for complex type
  /// </summary>
  string ValueType { get; }

  /// <summary>
  /// This list will be the supported comparison values for the field above. those values will be an ENUM
  /// 0 = Eq                     #Commun
  /// 1 = Lt                     #Commun
  /// 2 = Gt                     #Commun
  /// 3 = Lte                    #Commun
  /// 4 = Gte                    #Commun
  /// 5 = Contains               #String, Guid                         
  /// 6 = NContains              #String, Guid
  /// 7 = StartsWith             #Sting
  /// 8 = EndsWith               #String
  /// 9 = NEq                    #Commun
  /// </summary>
  IList<string> SupportedComparisons { get; }

  /// <summary>
  /// Display name of the search parameter (will be sent in Datum as a AdditionalParameters with a different prefix like AC_)
  /// In case we use that search params for other purpose (headers, Scores) Search params won't be displayed
  /// </summary>
  string DisplayName { get; }

  /// <summary>
  /// When false, the parameter is used for other purposes such as headers or scores and is not
  /// shown in the search form.
  /// </summary>
  bool IsDisplayed { get; }

  /// <summary>
  /// This propery will be mainly used to send custom informations to mobile like : Title_column_ID ---> will specify the Title sending a column ID
  /// in the Datum AdditionalParameters
  /// </summary>
  string AdditionalMetadata { get; }
}
