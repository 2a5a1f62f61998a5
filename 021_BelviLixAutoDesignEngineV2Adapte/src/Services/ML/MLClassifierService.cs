/*
 * Loads up to four ONNX classifiers (environment, method, seen and trust) for one design domain
 * and serves single-row classifications from them. The constructor loads the sessions once and
 * keeps them for later calls. GetClassification picks a session by name, runs it on one feature
 * row and returns the top class index with its score.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.ML.Core.Services;
using BelviLix.AutoDesign.Models.Enums;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services.ML;

/// <summary>
/// General purpose classifier service that loads classification models based on the provided name
/// </summary>
public class MLClassifierService
    : IMLClassifierService
{
    // Cache the classifiers so we don't have to open and close the file repeatedly
    private InferenceSession mlEnvClassifierSession;
    private InferenceSession mlMethodClassifierSession;
    private InferenceSession mlSeenClassifierSession;
    private InferenceSession mlTrustClassifierSession;
    /// <summary>
    /// Records LoadModel's result from the constructor.
    /// </summary>
    private bool isLoaded = false;
    
    
    private DesignDomain CurrentDomain { get; set; }
    /// <summary>
    /// Models load eagerly here, so a missing file shows up only as a null session when it is first
    /// used.
    /// </summary>
    public MLClassifierService(DesignDomain activeDomain)
    {
        CurrentDomain = activeDomain;
        isLoaded = LoadModel();
    }
    
    public bool LoadModel()
    {
        // Same folder layout as the prediction service: Resources/<domain enum name>.V2 beside the
        // executing assembly.
        var resourcesPath = System.IO.Path.Join(AssemblyUtils.GetAssemblyDirectory(), "Resources", $"{CurrentDomain:G}.V2");
        try
        {
            var envModelName = "domain_env_class_model.onnx";
            var envModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, envModelName));
            if (System.IO.File.Exists(envModelPath))
            {
                mlEnvClassifierSession = new InferenceSession(envModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        
        try
        {
            var methodModelName = "domain_method_class_model.onnx";
            var methodModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, methodModelName));
            if (System.IO.File.Exists(methodModelPath))
            {
                mlMethodClassifierSession = new InferenceSession(methodModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        
        try
        {
            var seenModelName = "domain_seen_class_model.onnx";
            var seenModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, seenModelName));
            if (System.IO.File.Exists(seenModelPath))
            {
                mlSeenClassifierSession = new InferenceSession(seenModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        
        try
        {
            var trustModelName = "domain_trust_class_model.onnx";
            var trustModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, trustModelName));
            if (System.IO.File.Exists(trustModelPath))
            {
                mlTrustClassifierSession = new InferenceSession(trustModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

        // True only if all four sessions are present; a later call can replace sessions that
        // already loaded.
        return mlEnvClassifierSession != null && mlMethodClassifierSession != null 
               && mlSeenClassifierSession != null && mlTrustClassifierSession != null;
    }
    
    public (int argMaxVal, float classificationConfidence) GetClassification(float[] features, string classifierName)
    {
        // Input for our classifiers
        Tensor<float> classificationInput = new DenseTensor<float>(features, [1, features.Length]);
        
        // Select classifier
        var classifierSession = mlEnvClassifierSession;
        // Only "Method", "Seen" and "Trust" are matched, and the comparison is case-sensitive. Any
        // other name, including null, falls back to the environment classifier.
        switch (classifierName)
        {
            case "Method":
                classifierSession = mlMethodClassifierSession;
                break;
            case "Seen":
                classifierSession = mlSeenClassifierSession;
                break;
            case "Trust":
                classifierSession = mlTrustClassifierSession;
                break;
        }

        // A classifier that did not load gives (-1, 0) instead of throwing.
        if (classifierSession == null)
        {
            return (-1, 0);
        }
        
        // Run classifier
        var prunedClassifierInputs = classifierSession.InputMetadata.Keys.ToArray();
        var prunedClassifierWithClassificationIntInput = new List<NamedOnnxValue>
        {
            NamedOnnxValue.CreateFromTensor(prunedClassifierInputs[0], classificationInput)
        };
        // No exception handling surrounds this call, so errors from Run, such as a feature count
        // the model does not accept, reach the caller.
        using var prunedClassifierResults = classifierSession.Run(prunedClassifierWithClassificationIntInput);
            
        // Get results
        var classifierResult = prunedClassifierResults.Last();
        
        float[] resultsOneD = [.. classifierResult.AsEnumerable<float>()];
        // Find index of max value
        var argMax = DistributionService.GetArgMaxOf(resultsOneD.Select(v => (double)v).ToArray());
        // For example, scores [0.1, 0.7, 0.2] return (1, 0.7); no confidence threshold is applied
        // here, so the caller must judge the score.
        return (argMax, resultsOneD[argMax]);
    } 
}
