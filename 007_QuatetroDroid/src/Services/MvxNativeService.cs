/*
 * Base for IntentService subclasses that need MvvmCross dependencies. After OnCreate, it finds a
 * public method named Init by reflection and calls it with arguments resolved from the IoC
 * container. Subclasses declare their dependencies as Init parameters, and those are in place
 * before the first intent reaches OnHandleIntent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using MvvmCross;
using MvvmCross.Exceptions;
using MvvmCross.Logging;

namespace Quatetro.Droid.Services
{
    public abstract class MvxNativeService : IntentService
    {
        public MvxNativeService()
        {
        }

        public MvxNativeService(string identifier)
            : base(identifier)
        {
        }

        #region Copied from MvxServiceConsumer

        public override void OnCreate()
        {
            base.OnCreate();
            InjectAndInvokeInit();
        }

        protected void InjectAndInvokeInit()
        {
            // GetMethod(string) searches only public members and throws AmbiguousMatchException if
            // Init is overloaded; a class with no Init is left alone.
            var initMethod = GetType().GetMethod("Init");
            if (initMethod != null)
            {
                var parameterInfos = initMethod.GetParameters();
                object[] parameterValues = GetIoCParameterValues(parameterInfos).ToArray();

                initMethod.Invoke(this, parameterValues);
            }
        }

        protected List<object> GetIoCParameterValues(ParameterInfo[] parametersInfo)
        {
            var values = new List<object>();
            foreach (var parameterInfo in parametersInfo)
            {
                object parameterValue;
                if (!Mvx.IoCProvider.TryResolve(parameterInfo.ParameterType, out parameterValue))
                {
                    if (parameterInfo.IsOptional)
                    {
                        // Type.Missing makes Invoke use the parameter's declared default value.
                        parameterValue = System.Type.Missing;
                    }
                    else
                    {
                        // A required parameter that the container cannot supply aborts OnCreate
                        // with an exception naming the parameter, its type and the service class.
                        throw new MvxIoCResolveException(
                            "Failed to resolve parameter for parameter {0} of type {1} when creating {2}",
                            parameterInfo.Name, parameterInfo.ParameterType.Name, GetType().FullName);
                    }
                }
                values.Add(parameterValue);
            }
            return values;
        }

        #endregion
    }
}
