/*
 * Abstract root of the service's data contracts; its protected empty constructor means only
 * subclasses can be instantiated.
 */
using System;
using System.Runtime.Serialization;

namespace WMDownloadService
{
  [CLSCompliant(true)]
  [DataContract(Namespace = "http://Bralerio.AppServices.Info/")]
  [Serializable()]
  public abstract class BaseInfo
  {
    #region Constructors

    protected BaseInfo()
    {
    }

    #endregion Constructors
  }
}
