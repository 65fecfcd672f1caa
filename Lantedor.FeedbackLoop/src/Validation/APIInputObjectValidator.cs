/*
 * Rejects null elements in collection arguments through one shared FluentValidation validator.
 * ValidateAndThrow checks each argument in turn and throws on the first one that fails.
 */
namespace Lantedor.FeedbackLoop.Validation
{
    using FluentValidation;
    using System.Collections.Generic;

    internal class APIInputObjectValidator : AbstractValidator<object>
    {
        private class APICollectionValidator : AbstractValidator<IEnumerable<object>>
        {
            public APICollectionValidator()
            {
                RuleForEach(item => item)
                    .NotNull();
            }
        }

        private APIInputObjectValidator()
        {
            // Applies only to arguments that are IEnumerable<object>, such as a sequence of
            // IFeedback through covariance; other objects have no rules here and pass.
            RuleFor(input => (IEnumerable<object>)input)
                .SetValidator(new APICollectionValidator())
                .When(input => input is IEnumerable<object>);
        }

        private static APIInputObjectValidator _instance;

        static APIInputObjectValidator()
        {
            _instance = new APIInputObjectValidator();
        }

        internal static void ValidateAndThrow(params object[] instances)
        {
            foreach (var instance in instances)
            {
                _instance.ValidateAndThrow(instance);
            }
        }
    }
}
