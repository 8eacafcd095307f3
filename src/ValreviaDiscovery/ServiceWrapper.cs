using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ValreviaDiscovery
{
    #region ServiceWrapper
    /// <summary>
    /// Opens a session-bound channel for the contract T to the application server at
    /// net.tcp://host:port/.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), "net.tcp://" + host + ":" + port + "/");
            KnownTypesBehavior.Apply(factory.Endpoint);
            Channel = factory.CreateChannel();
        }
    }
    #endregion

    #region KnownTypesBehavior
    /// <summary>
    /// Hands each operation's [ServiceKnownType] types to its serializer, which Mono leaves out
    /// for synchronous operations. Applied to an endpoint before its channel is created or its
    /// host is opened.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        private OperationDescription operation;

        public KnownTypesBehavior(OperationDescription operation)
            : base(operation)
        {
            this.operation = operation;
        }

        public static void Apply(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }
    }
    #endregion
}
