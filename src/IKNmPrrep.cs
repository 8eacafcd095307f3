/*
 * Declares the COM-visible contract, fixed by its GUID, that KNmPrrep exposes to COM clients:
 * choosing the server endpoint, logging in, and calls that pass object arrays, strings and dates
 * through to a remote data service. The implementing class opens its channel only in
 * Set_Appserver.
 */
using System;
using System.Runtime.InteropServices;
namespace KNmPrrepBD
{
    #region IKNmPrrep

    [ComVisible(true)] 
    [Guid("149F83B1-E4B0-42B8-9859-F1FB1E7EE956")] 
    public interface IKNmPrrep
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object PDataOut, out string pStError);

    }

    #endregion

}
