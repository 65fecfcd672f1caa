using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Lantedor.Sdk.Rest.Client.Helpers;
/// <summary>
/// Builds a compiled delegate that calls a given constructor with arguments passed as an object
/// array, avoiding reflection on each call.
/// </summary>
public static class ObjectActivatorHelper
{
    public delegate T ObjectActivator<T>(params object[] args);
    public static ObjectActivator<T> GetActivator<T>(this ConstructorInfo ctor)
    {
        Type type = ctor.DeclaringType;
        ParameterInfo[] paramsInfo = ctor.GetParameters();

        //create a single param of type object[]
        ParameterExpression param =
            Expression.Parameter(typeof(object[]), "args");

        Expression[] argsExp =
            new Expression[paramsInfo.Length];

        //pick each arg from the params array 
        //and create a typed expression of them
        for (int i = 0; i < paramsInfo.Length; i++)
        {
            Expression index = Expression.Constant(i);
            Type paramType = paramsInfo[i].ParameterType;

            Expression paramAccessorExp =
                Expression.ArrayIndex(param, index);

            // Each argument is cast to its parameter type; a wrong type or null for a value-type
            // parameter throws when the delegate is called, and too few arguments throw an index
            // error.
            Expression paramCastExp =
                Expression.Convert(paramAccessorExp, paramType);

            argsExp[i] = paramCastExp;
        }

        //make a NewExpression that calls the
        //ctor with the args we just created
        NewExpression newExp = Expression.New(ctor, argsExp);

        //create a lambda with the New
        //Expression as body and our param object[] as arg
        LambdaExpression lambda =
            Expression.Lambda(typeof(ObjectActivator<T>), newExp, param);

        //compile it
        ObjectActivator<T> compiled = (ObjectActivator<T>)lambda.Compile();
        // Compiling is costly, so callers should keep and reuse the returned delegate.
        return compiled;
    }
}
