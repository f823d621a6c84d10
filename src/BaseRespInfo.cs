/*
 * Base for the reply contracts, adding error code, error description and status strings that every
 * derived response inherits and serializes.
 */
using System.Runtime.Serialization;

namespace WMDownloadService
{
  [DataContract(Namespace = "http://Bralerio.AppServices.Info/")]
  public class BaseRespInfo : BaseInfo
  {
    #region Public Properties

    [DataMember]
    public string ErrorCode { get; set; }

    [DataMember]
    public string ErrorDescription { get; set; }

    [DataMember]
    public string Status { get; set; }

    #endregion Public Properties
  }
}
