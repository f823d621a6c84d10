using System.Runtime.Serialization;
using System.ServiceModel;

namespace WMDownloadService
{
  [DataContract()]
  public class ReqFileInfo : BaseInfo
  {

    /// <summary>
    /// This gets and sets the Position field value
    /// </summary>
    [DataMember(Order = 0)]
    public int Position { get; set; }
    /// <summary>
    /// This gets and sets the FileName field value
    /// </summary>
    [DataMember(Order = 1)]
    public string FileName { get; set; }

  }
}
