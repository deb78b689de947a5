/*
 * Empty class tagged with a PririRioMessage attribute naming action SomeAction.
 */
using System;
namespace PririRio.ServiceBus
{
    [PririRioMessage(DefaultTopic = "", Action = "SomeAction")]
    public class TestType
    {
    }
}
