using System.Runtime.Serialization;
using System.ServiceModel;

namespace WMDownloadService
{
  /// <summary>
  /// Dates travel as strings, so their format is up to client and server, not the serializer.
  /// </summary>
  [DataContract()]
  public class NavReqInfo
  {

    /// <summary>
    /// This gets and sets the FromDate field value
    /// </summary>
    [DataMember]
    public string FromDate { get; set; }

    /// <summary>
    /// This gets and sets the ToDate field value
    /// </summary>
    [DataMember]
    public string ToDate { get; set; }

    /// <summary>
    /// This gets and sets the To field value
    /// </summary>
    [DataMember]
    public int To { get; set; }

    /// <summary>
    /// This gets and sets the From field value
    /// </summary>
    [DataMember]
    public int From { get; set; }

    /// <summary>
    /// This gets and sets the MaxID field value
    /// </summary>
    [DataMember]
    public int MaxID { get; set; }

  }
}
