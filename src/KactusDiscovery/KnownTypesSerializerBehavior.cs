/*
 * Replaces the data-contract serializer behavior on each operation of an endpoint with a subclass
 * whose serializers also know the operation's own known types. Apply edits the contract's
 * operation behaviors, so it has to run before the channel factory or host opens, because WCF
 * reads those behaviors when it opens. Both ServiceWrapper and AppServerHost call it right after
 * setting up the endpoint.
 */
namespace KactusDiscovery
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel.Description;

    // Mono's WCF hands an operation's [ServiceKnownType] to the serializer only for async
    // operations; this behavior passes each operation's own KnownTypes for every operation.
    public class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operation;

        public KnownTypesSerializerBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public static void Apply(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                // Removing the stock behavior means this subclass replaces it on the operation
                // instead of running alongside it.
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation));
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // Union merges both lists and keeps one copy of any type found in both. For example,
            // knownTypes [A] and operation KnownTypes [A, B] give [A, B].
            return base.CreateSerializer(type, name, ns, knownTypes.Union(this.operation.KnownTypes).ToList());
        }
    }
}
