/*
 * Prism pub-sub event whose payload is the new Visibility value.
 */
using Prism.Events;
using System.Windows;

namespace Configurator.Events
{
    public class OnLeftMenuVisibilityChangedEvent : PubSubEvent<Visibility> {}
}
