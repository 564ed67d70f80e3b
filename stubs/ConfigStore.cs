// Stand-in for the configuration library's ConfigStore: builds a settings interface from the
// program's appSettings (App.config), one setting per property, named as the property.
using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Lleap.Common.Configs
{
	public class ConfigStore
	{
		/// <summary>
		/// Each property of T reads the appSetting of its name, or its [DefaultValue] (else the
		/// type's default) where that setting is unset.
		/// </summary>
		public T Build<T>()
		{
			return (T)new SettingsProxy(typeof(T)).GetTransparentProxy();
		}

		private class SettingsProxy : RealProxy
		{
			private readonly Type settingsType;

			public SettingsProxy(Type settingsType) : base(settingsType)
			{
				this.settingsType = settingsType;
			}

			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				var property = settingsType.GetProperty(call.MethodName.Substring("get_".Length));
				var text = ConfigurationManager.AppSettings[property.Name];
				object value;
				if (text != null)
				{
					value = Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture);
				}
				else
				{
					var fallback = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute));
					value = fallback != null ? fallback.Value : (property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
				}
				return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
			}
		}
	}
}
