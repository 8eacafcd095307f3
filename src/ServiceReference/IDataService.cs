using System;
using System.ServiceModel;
namespace KNmPrrepBD.ServiceReference
{
    #region IDataService
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(Namespace = "http://valrevia", ConfigurationName = "ServiceReference.IKNmPrrepWCF", SessionMode = System.ServiceModel.SessionMode.Required)]
    public interface IDataService
    {
        //INTERFACE MIDAS//////////////////////////////////////////////////////////////////////////
        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_ApplyUpdates", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_GetRecords", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_DataRequest", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_GetProviderNames", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_GetParams", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_RowRequest", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AS_Execute", ReplyAction = "http://valrevia/IKNmPrrepWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        //INTERFACE OTRO PC //////////////////////////////////////////////////////////////////////////

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/ProgramLogin", ReplyAction = "http://valrevia/IKNmPrrepWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/Generic", ReplyAction = "http://valrevia/IKNmPrrepWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/BuscarFechaServidor", ReplyAction = "http://valrevia/IKNmPrrepWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/ActualizarSalidas", ReplyAction = "http://valrevia/IKNmPrrepWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/BuscarPathProgramaArreglo", ReplyAction = "http://valrevia/IKNmPrrepWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/GenerarRMT", ReplyAction = "http://valrevia/IKNmPrrepWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int GenerarRMT(object[] pDataIN);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/AsignaEmpresa", ReplyAction = "http://valrevia/IKNmPrrepWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void AsignaEmpresa(object[] pDataIN);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/EjecutarSQL", ReplyAction = "http://valrevia/IKNmPrrepWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContract(Action = "http://valrevia/IKNmPrrepWCF/Procesar", ReplyAction = "http://valrevia/IKNmPrrepWCF/ProcesarResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int Procesar(object[] pDataIn, out object[] PDataOut, out string pStError);
    }
    #endregion
}
