namespace WMDownloadService
{
  /// <summary>
  /// Values of DownloadReqInfo.MIType: MIAll for the full MI snapshot, then one per MI table in
  /// the order of SetTableNamesMI.
  /// </summary>
  public enum MITypes
  {
    MIAll,
    MIInsur,
    MIProdMast,
    MIRideMast,
    MIFundMast,
    MIFundRetu,
    MIFundBench,
    MIFundBenchMapp,
    MIFundBenchRetu,
    MIFundBenchNAVHist,
    MIProdFundMapp,
    MIFundManaChar,
    MINAVHist,
    MIProdCashFlowMast,
    MIProdFeat,
    MIProdFeatHealth,
    MIProdFeatULIP,
    MIULIPCalcRules,
    MIProdRideMapp,
    MIProdGrouNameMapp,
    MIProdMapp,
    MIProdPremLimi,
    MIProdBrocMast,
    MIProdAddiInfo,
    MIULIPProd,
    MIMortChar,
    MIPoliAdmiChar,
    MIULIPMiscCharges,
    MIPremAllocChar
  }
}
