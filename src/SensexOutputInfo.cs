/*
 * Reply for GetSensexInfo, holding an Ason string, then a value and its change for Sensex, Nifty,
 * Gold and Silver, plus inherited status.
 */
using System.ServiceModel; 

namespace WMDownloadService
{
  public class SensexOutputInfo:BaseRespInfo 
  {
    public string Ason { get; set; }
    public double Sensex { get; set; }
    public double SensexChange { get; set; }
    public double Nifty { get; set; }
    public double NiftyChange { get; set; }
    public double Gold { get; set; }
    public double GoldChange { get; set; }
    public double Silver { get; set; }
    public double SilverChange { get; set; }
  
  }
}
