/*
 * Builds token processors that pair a direct parser with a batch resolver. Only a "System" source
 * is registered. CreateExecution and CreateDemo build identical processors. The extension methods
 * fetch a named source from the resolver, or the default when it is not a TokenResolverBatch, and
 * optionally update it in place.
 */
using FileWrangler.Engine.Scripting.Token.Constant;
using FileWrangler.Engine.Scripting.Token.Model;

using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
using WelmeLio.Core.Text.Serialisation.Scripting.Resolver;

using System;

namespace FileWrangler.Engine.Scripting.Token
{
	public static class TokenMacro
	{
		public static TokenProcessor CreateExecution(TokenAreaClean tokenAreas)
		{
			return CreateProcessor(tokenAreas);
		}

		public static TokenProcessor CreateDemo(TokenAreaClean tokenAreas)
		{
			return CreateProcessor(tokenAreas);
		}

		public static T UpdateTokenSource<T>(this TokenProcessor tokenProcessor, string strName, Action<T> actUpdate)
		{
			// The update runs only when a non-default source came back; callers still receive the
			// default otherwise.
			T jobSource = tokenProcessor.GetTokenSource<T>(strName);
			if (!Equals(jobSource, default(T)))
			{
				actUpdate(jobSource);
			}
			return jobSource;
		}

		public static T GetTokenSource<T>(this TokenProcessor tokenProcessor, string strName)
		{
			// Any other resolver type yields default(T) rather than an exception.
			var jobResolver = tokenProcessor.Resolver as TokenResolverBatch;
			if (jobResolver != null)
			{
				return jobResolver.Source<T>(strName);
			}
			return default(T);
		}

		public static bool FilterField(string fieldName)
		{
			return true;
		}

		private static TokenProcessor CreateProcessor(TokenAreaClean tokenAreas)
		{
			var jobResolver = new TokenResolverBatch();
			var jobProcessor = new TokenProcessor(new TokenParserDirect(), jobResolver);
			// A new SystemPresenter is registered for every processor, so each reads time and user
			// independently.
			jobResolver.Add("System", new SystemPresenter());
			return jobProcessor;
		}
	}
}
