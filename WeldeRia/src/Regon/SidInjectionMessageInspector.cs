/*
 * Adds a "sid" HTTP header holding the static Sid to every outgoing request of a client this is
 * attached to. Because Sid is static, an update after login affects all later calls.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Regon {
    public class SidInjectionMessageInspector : IClientMessageInspector {
        public static string Sid { get; set; }

        public void AfterReceiveReply(ref Message reply, object correlationState) {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel) {
            // With an empty Sid no header is added, which is how the login and status queries run
            // before a session exists.
            if (!string.IsNullOrEmpty(Sid)) {
                // A request may not carry an HTTP property yet, so one is created before the
                // header is set.
                if (!request.Properties.ContainsKey(HttpRequestMessageProperty.Name)) {
                    HttpRequestMessageProperty httpRequestMessageProperty = new HttpRequestMessageProperty();
                    request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestMessageProperty);
                }
                (request.Properties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty).Headers["sid"] = Sid;
            }
            // No correlation state is needed, since replies are not inspected.
            return null;
        }
    }
}
