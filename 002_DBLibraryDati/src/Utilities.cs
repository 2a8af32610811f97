/*
 * Formula translation shared by the device copies (dtDispositivo.13 and .15): a formula names
 * other measures as ID(guid), and when measures are copied to a new device each reference must
 * point at the copy. The map table is keyed by the old detail ID and holds the new one in DettID.
 */
using System;
using System.Data;

public class Utilities
{
    /// <summary>
    /// Sostituisce in sValFormula ogni ID(guid) trovato in dtRel con il DettID corrispondente.
    /// Gli ID non presenti restano invariati; una formula malformata restituisce stringa vuota.
    /// </summary>
    public static string TraduciFormula(string sValFormula, DataTable dtRel)
    {
        string sRet = string.Empty;
        try
        {
            object[] oVals = new object[1];
            int iPosId = sValFormula.IndexOf("ID(");
            while (iPosId >= 0)
            {
                iPosId += "ID(".Length;
                int iFine = sValFormula.IndexOf(")", iPosId);
                string sId = sValFormula.Substring(iPosId, iFine - iPosId);
                oVals[0] = new Guid(sId);
                DataRow dr = dtRel.Rows.Find(oVals);
                if (dr != null)
                {
                    sValFormula = sValFormula.Replace(sId, dr["DettID"].ToString());
                }
                iPosId = sValFormula.IndexOf("ID(", iFine);
            }
            sRet = sValFormula;
        }
        catch
        {
            sRet = String.Empty;
        }
        return sRet;
    }
}
